/*
 * Mediator for the password-reset dialog. module_reset_pwd clears the view and pushes it if not
 * already active. The view's confirm action passes the typed email to playerProxy.ResetPwd. The
 * module_reset_pwd_rep reply then either pops the dialog or shows an error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PureMVC.Interfaces;
using PureMVC.Patterns;

public class ResetPwdMediator:GameModuleMediator
{
	new public const string NAME = "ResetPwdMediator";
	
	private ResetPwdView mInnerView;
	public ResetPwdMediator(ResetPwdView view):base(NAME,view){
		mInnerView = view;
		// Registering as the view's action handler routes its close and confirm clicks into
		// handleAction.
		mInnerView.actionHandler = this;
	}
	
	public override string GetModuleName()
	{
		return "module_reset_pwd";
	}
	
	public override IList<string> ListNotificationInterests()
	{
		var ret = base.ListNotificationInterests();
		
		ret.Add("module_reset_pwd");
		ret.Add("module_reset_pwd_rep"); 
		
		return ret;
	}
	
	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		switch(notification.Name){
			case "module_reset_pwd":
				mInnerView.SetContent();
				if (!isActive) {
					Push(true);
				}
				break;
			case "module_reset_pwd_rep":
				ResetPwdVO vo = notification.Body as ResetPwdVO;
				// A missing body or returnCode 1 closes the dialog; any other code is appended to
				// the error text, e.g. code 3 gives the invalid-email string followed by "(3)".
				if (vo == null || vo.returnCode == 1){
					Pop();
				}else{
					mInnerView.labelTip.text = string.Format("{0} ({1})",DataStr.getString("error.signup.email.invaild"),vo.returnCode);
				}
				break;
		}
	}
	
	public override void handleAction (string action, object data, object sender)
	{
		switch(action){
			case "ac_close":
				Pop();
				break;
			case "ac_confirm":
				playerProxy.ResetPwd(data.ToString());
				break;
		}
	}
}
