/*
 * Turns the panel's three buttons into events. Login and sign-up pass through a check that both
 * fields hold text, while close is raised at once. SetContent resets the form around a given
 * e-mail.
 */
using System;
using UnityEngine;

/**
 * The Kabam ID panel (MainContainer.kidView): e-mail and password, log in, sign up, close.
 */
public class KIDView : MonoBehaviour
{
	public UIInput email;
	public UIInput password;
	public UILabel errorTip;
	public GameObject loginButton;
	public GameObject signUpButton;
	public GameObject closeButton;

	public event EventHandler<EventArgs> loginHandler;
	public event EventHandler<EventArgs> signUpHandler;
	public event EventHandler<EventArgs> closeHandler;

	void Awake()
	{
		UIEventListener.Get(loginButton).onClick = go => OnSubmit(loginHandler);
		UIEventListener.Get(signUpButton).onClick = go => OnSubmit(signUpHandler);
		UIEventListener.Get(closeButton).onClick = go => closeHandler(this, EventArgs.Empty);
	}

	void OnSubmit(EventHandler<EventArgs> handler)
	{
		// An empty e-mail or password stops the submit: the error tip shows, and neither event
		// fires.
		if (string.IsNullOrEmpty(email.text) || string.IsNullOrEmpty(password.text))
		{
			SetErrorTip(DataStr.getString("setting.invalidInput"));
			return;
		}
		SetErrorTip(string.Empty);
		handler(this, EventArgs.Empty);
	}

	public void SetContent(string mail)
	{
		email.text = mail;
		password.text = string.Empty;
		SetErrorTip(string.Empty);
	}

	public void SetErrorTip(string text)
	{
		errorTip.text = text;
	}
}
