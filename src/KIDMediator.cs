/*
 * The panel's visibility ties the steps together. Opening the panel raises the screen mask, and a
 * completion result is acted on only while the panel is active, so results that arrive while it is
 * hidden are ignored.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * The Kabam ID panel: logs in (UserService.loginPrivetor) or signs up (UserService.signupPrivetor) through
 * PlayerPrefsProxy. A success restarts the game (SettingMediator / SettingSignUpMediator); a failure shows
 * here. Closing sends "kid_close". Opened by "module_kid", which no code sends yet.
 */
public class KIDMediator : Mediator
{
	public new const string NAME = "KIDMediator";

	public KIDMediator(KIDView view) : base(NAME, view)
	{
		// Handlers are added with +=, so each construction adds one more subscription to the
		// view's events.
		view.loginHandler += OnLogin;
		view.signUpHandler += OnSignUp;
		view.closeHandler += OnClose;
	}

	public KIDView kidView
	{
		get { return ViewComponent as KIDView; }
	}

	PlayerPrefsProxy prefsProxy
	{
		get { return Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_kid");
		list.Add(Notifications.MODULE_SETTING_KAIAM_LOGIN_COMPLETE);
		list.Add(Notifications.MODULE_SETTING_KAIAM_SIGNUP_COMPLETE);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_kid":
				MainContainer.ShowScreenMask(true);
				kidView.gameObject.SetActive(true);
				kidView.SetContent(prefsProxy.Email);
				break;
			case Notifications.MODULE_SETTING_KAIAM_LOGIN_COMPLETE:
				OnComplete(notification.Body as LoginVO, "error.login.generic");
				break;
			case Notifications.MODULE_SETTING_KAIAM_SIGNUP_COMPLETE:
				OnComplete(notification.Body as LoginVO, "error.signup.generic");
				break;
		}
	}

	void OnComplete(LoginVO vo, string errorKey)
	{
		if (!kidView.gameObject.activeSelf)
		{
			return;
		}
		// On success the panel just closes. A failure keeps it open and shows the localized error
		// text with the server code appended in parentheses.
		if (vo.success)
		{
			Hide();
		}
		else
		{
			kidView.SetErrorTip(DataStr.getString(errorKey) + " (" + vo.code + ")");
		}
	}

	void Hide()
	{
		MainContainer.ShowScreenMask(false);
		kidView.gameObject.SetActive(false);
	}

	void OnLogin(object sender, EventArgs args)
	{
		// The email and password are read from the input fields at the moment of the click.
		prefsProxy.Login_Privetor(kidView.email.text, kidView.password.text);
	}

	void OnSignUp(object sender, EventArgs args)
	{
		prefsProxy.SignUp_Privetor(kidView.email.text, kidView.password.text);
	}

	void OnClose(object sender, EventArgs args)
	{
		// The mask raised on opening is lowered before kid_close is sent.
		Hide();
		SendNotification("kid_close");
	}
}
