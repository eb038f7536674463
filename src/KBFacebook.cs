/*
 * Connects a Facebook login library to the game's notifications. KBFacebook is a lazily created
 * singleton component. OnLoginSuccess parses its string as JSON into an OpenIdLoginRequestVO, and
 * both success and failure go to actionHandler. KBFacebookMediator sets itself as that handler and
 * starts login on "module_privetor_facebook" unless an account is already linked. It forwards a
 * success as "command_login_with_openid" and logs out after a failure or after an error popup with
 * code 10319.
 */
using System.Collections;
using System.Collections.Generic;
using PrivetorLab.Core;
using UnityEngine;
using JsonFx.Json;


public class FacebookConstants
{
    public const string AC_LOGIN_SUCCESS = "ac_login_success";
    public const string AC_LOGIN_FAILED = "ac_login_failed";
};


public class KBFacebook : MonoBehaviour
{
    private static KBFacebook instance;

    public IActionHandler actionHandler;

    public static KBFacebook Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access creates a GameObject named "KBFacebook" carrying this
                // component.
                instance = new GameObject("KBFacebook").AddComponent<KBFacebook>();
            }

            return instance;
        }
    }

    private OpenIdLoginRequestVO mData;

    public string GetAccessToken()
    {
        // Null until a login succeeds.
        return mData != null ? mData.token : null;
    }

    /// <summary>
    /// Login this instance.
    /// </summary>
    public void Login()
    {
        PrivetorLab.Facebook.Login();
    }

    public void OnLoginFailed(string error)
    {
        // actionHandler must be set before any result arrives; the mediator constructor assigns
        // it.
        actionHandler.handleAction(FacebookConstants.AC_LOGIN_FAILED, error, this);
    }

    public void OnLoginSuccess(string data)
    {
        // Each success replaces the stored data, and GetAccessToken reads its token.
        mData = JsonReader.Deserialize<OpenIdLoginRequestVO>(data);
        actionHandler.handleAction(FacebookConstants.AC_LOGIN_SUCCESS, mData, this);
    }

    /// <summary>
    /// Logout this instance.
    /// </summary>
    public void Logout()
    {
        PrivetorLab.Facebook.Logout();
    }

    public void Share(string name, string caption, string description, string pictureURL)
    {
        UnityEngine.Debug.LogError("unsupported method");
    }
}

public class KBFacebookMediator : GameModuleMediator
{

    public new const string NAME = "KBFacebookMediator";
    private KBFacebook innerView;

    private bool mAuthed = false;

    public KBFacebookMediator( KBFacebook view )
        : base(NAME, view)
    {
        innerView = view;

        innerView.actionHandler = this;
    }

    override public string GetModuleName()
    {
        return "module_privetor_facebook";
    }

    override public IList<string> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();
        list.Add("module_privetor_facebook");
        list.Add("result_error_pop_finished");
        return list;
    }
    
    override public void HandleNotification( PureMVC.Interfaces.INotification notification )
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
        case "module_privetor_facebook":
            // Shows the already-logged-in message if this session logged in or the player data
            // already holds a facebookId.
            if (mAuthed || !string.IsNullOrEmpty(inforProxy.data.facebookId))
            {
                    ConfirmationVO vo = new ConfirmationVO(DataStr.getString("facebook.alreadylogin"), null, (int)ConfirmationVO.ConfirmType.OK);
                    SendNotification("showConfirmation", vo);
            }
            else
            {
                    innerView.Login();
                }
            break;
        case "result_error_pop_finished":
            BaseVO vo1 = notification.Body as BaseVO;
            // Only this code resets the session flag and logs out; the body must be a BaseVO.
            if (vo1.code == 10319)
            {
                mAuthed = false;
                innerView.Logout();
            }
            break;
        }
    }


    override public void handleAction( string action, object data, object sender )
    {
        switch (action)
        {
            case FacebookConstants.AC_LOGIN_SUCCESS:
                // Marked as logged in as soon as the library reports success, before the game's
                // own login runs.
                mAuthed = true;

                SendNotification("command_login_with_openid", data as OpenIdLoginRequestVO);

                break;
            case FacebookConstants.AC_LOGIN_FAILED:
                mAuthed = false;

                innerView.Logout();

                // An empty error message fails silently; any other text is shown as a
                // confirmation.
                if (string.IsNullOrEmpty(data.ToString()))
				{
				}
				else
				{
                    ConfirmationVO vo = new ConfirmationVO(data.ToString(), null, (int)ConfirmationVO.ConfirmType.OK);
                    SendNotification("showConfirmation", vo);
				}
                break;
        }
    }
}
