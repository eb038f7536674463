/*
 * Drives the account sign-up popup. The static CheckPrivetorId decides, for each trigger type,
 * whether to show the popup. ShowSignUp then records what happens on close and asks
 * PlayerPrefsProxy for the sign-up rewards, while the actual push happens when
 * "module_setting_signUp" arrives. The view's sign-up button sends email and password to
 * PlayerPrefsProxy.SignUp_Privetor, and the reply returns as "Setting_PrivetorID_SignUp_Complete".
 * Because closeCallBack is static, the latest ShowSignUp call decides the close behavior.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

using PrideRo;
using System;

public class SettingSignUpMediator : ModuleMediator
{	

    public new const string NAME = "SettingSignUpMediator";

    //========================================
    //Fields

    public SettingSignUpView innerView;

    //========================================
    //Methods

    public SettingSignUpMediator(SettingSignUpView view) : base(NAME, view)
    {
        innerView = view;
		innerView.singupHandler += onSignUp;
		innerView.closeHandler += onClose;
    }
	public static bool loginPopUp = false;

    public override string GetModuleName()
    {
        return "module_setting_signUp";
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> interests = base.ListNotificationInterests();
        interests.Add("module_setting_signUp");
		interests.Add("Setting_PrivetorID_SignUp_Complete");
        return interests;
    }
    /// <summary>
    /// LEVEL_UP_CHECK shows the popup only when the player's level equals this exactly. For
    /// example, with 5 it appears at level 5 and at no other level.
    /// </summary>
    public static int remindLevel = 0;
    private static EventHandler<EventArgs> closeCallBack;
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        object body = notification.Body;
        switch (notification.Name)
        {
            case "module_setting_signUp":
				// Rewards are laid out before the push. A body that is not a SignUpPrivetorReward
				// becomes null, and then no rewards are drawn.
				innerView.ResetContent(body as SignUpPrivetorReward);
                Push(true);
                break;
			case "Setting_PrivetorID_SignUp_Complete":
				signUpCompleted(body as LoginVO);
				break;
        }
    }

    /// <summary>
    /// Pops the popup first, then runs the callback set by ShowSignUp. For LOGIN_CHECK that
    /// callback posts "PRE_PRIVETOR_ID_OK", so the login flow continues after the player closes the
    /// popup.
    /// </summary>
    private void onClose(object sender , EventArgs e)
    {
        Pop(false);
        if (closeCallBack != null)
        {
            closeCallBack(sender, e);
        }
    }

	private void onSignUp(object target, System.EventArgs args)
	{
		string email = innerView.email.text;
		string pass  = innerView.password.text;
		
		PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
		proxy.SignUp_Privetor(email, pass);
	}

	/// <summary>
	/// On success the popup is popped and a restart is requested with a localized message. On
	/// failure, two codes pick the "exist" string, one code picks the invalid-email string, and any
	/// other code shows the generic string with the code appended. For example, code 500 gives
	/// "&lt;generic&gt; (500)".
	/// </summary>
	private void signUpCompleted(LoginVO vo)
	{
		if (vo.success)
		{
            Pop(true);
			SendNotification("restart_game", DataStr.getString("game.restart.PrivetorIdRegOK"));
		}
		else
		{
			string err = string.Empty;
			if (vo.code == 112288 || vo.code== 10379)
				err = DataStr.getString("error.signup.exist");
			else if (vo.code == 112296)
				err = DataStr.getString("error.signup.email.invaild");
			else
				err = DataStr.getString("error.signup.generic") + " (" + vo.code + ")";

			innerView.SetServerReply(err);
		}
	}

    /// <summary>
    /// The screen mask shown here is hidden again in OnModuleSwitchedOut, which also removes the
    /// reward objects built by ResetContent.
    /// </summary>
    public override void OnModuleSwitchedIn()
    {
        innerView.ClearTips();

        MainContainer.ShowScreenMask(true);
    }

    
    public override void OnModuleSwitchedOut()
    {
        innerView.ClearRewards();

        MainContainer.ShowScreenMask(false);
    }

    #region Privetor Sign Up

    /// <summary>
    /// CLICK always shows the popup. LEVEL_UP_CHECK shows it only at remindLevel and otherwise
    /// returns silently. LOGIN_CHECK shows it only when loginPopUp is set; otherwise it posts
    /// "PRE_PRIVETOR_ID_OK" at once, the same notification a closed LOGIN_CHECK popup sends.
    /// </summary>
    public static void CheckPrivetorId(SignUpPrivetorIdCheckType type)
    {
        bool show = false;
        switch (type)
        {
            case SignUpPrivetorIdCheckType.CLICK:
                break;
            case SignUpPrivetorIdCheckType.LEVEL_UP_CHECK:
                int level = PlayerInfoProxy.GetPlayerInfo().level;
                if (level == remindLevel)
                {
                     show = true;
                }
                if (!show)
                {
                    return;
                }
                break;
            case SignUpPrivetorIdCheckType.LOGIN_CHECK:
                show = loginPopUp;
                if (!show)
                {
                    ApplicationFacade.Instance.SendNotification("PRE_PRIVETOR_ID_OK");
                    return;
                }
                break;
        }

        ShowSignUp(type);
    }

    public static void ShowSignUp(SignUpPrivetorIdCheckType type)
    {
        switch (type)
        {
            case SignUpPrivetorIdCheckType.CLICK:
            case SignUpPrivetorIdCheckType.LEVEL_UP_CHECK:
                closeCallBack = null;
                break;
            case SignUpPrivetorIdCheckType.LOGIN_CHECK:
                closeCallBack = (object e, EventArgs x) =>
                {
                    ApplicationFacade.Instance.SendNotification("PRE_PRIVETOR_ID_OK");
                    return;
                };
                break;
        }
        PlayerPrefsProxy proxy = ApplicationFacade.Instance.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.GetSignUp_PrivetorId_Rewards();
    }

    #endregion
}
