/*
 * Re-login panel: the close button only hides the panel, and a login attempt calls the supplied
 * loginHandler once a password is typed.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public class Relogin:MonoBehaviour
{
	public UIInput l_email;
	public UIInput l_pwd;
	public UILabel l_errorTip;
	public GameObject closeButton;
	public Action loginHandler;
	
	void onClose(GameObject g)
	{
		gameObject.SetActive(false);
	}
	
	void onLogin(){
		SetErrorTip(null);
		// Only emptiness is checked here. loginHandler must be assigned before a non-empty
		// password is submitted.
		if (!string.IsNullOrEmpty(l_pwd.text))
		{
			loginHandler();
		}else{
			SetErrorTip(DataStr.getString("setting.tip.shortPasswd"));
		}
	}
	
	public void setEmail(string str){
		// A null or empty email leaves the field editable and blank; a known email is shown locked
		// so only the password is entered.
		if (str==null || str.Length==0){
			l_email.enabled = true;
			l_email.text = string.Empty;
		}else{
			l_email.enabled = false;
			l_email.text=str;
		}
		SetErrorTip(null);
	}
	
	public void SetErrorTip(string str){
		if (str!=null){
			l_errorTip.gameObject.SetActive(true);
			l_errorTip.text = str;
		}else{
			l_errorTip.text = string.Empty;
			l_errorTip.gameObject.SetActive(false);
		}
	}
	 
	// Use this for initialization
	void Start ()
	{	
		UIEventListener.Get(closeButton).onClick=onClose;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
