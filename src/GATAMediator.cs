/*
 * Forwards login, role, level and restart events to the GATA calls. The two static flags are
 * shared by every instance. firstLogin makes GATALogin run on the first sign-in after an account
 * login, sign-up or relogin. isLogin makes RoleLogout run once per signed-in session on restart.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrivetorLab.GATA;
using PrideRo;

public class GATAMediator : GameModuleMediator
{
	public new const string NAME = "GATAMediator";

	protected static bool firstLogin = true;
	protected static bool isLogin = false;

	public GATAMediator(object view): base(NAME, view)
	{}

	public override string GetModuleName()
	{
		return "moudle_gata";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> interests = base.ListNotificationInterests();

		interests.Add(Notifications.MODULE_SETTING_KAIAM_LOGIN_COMPLETE);
		interests.Add(Notifications.MODULE_SETTING_KAIAM_SIGNUP_COMPLETE);
		interests.Add(Notifications.NOTIFY_PRIVETOR_ID_RELOGIN);

		interests.Add( Notifications.COMMAND_SIGN_IN_COMPLETE );
		interests.Add( Notifications.MODULE_LEVEL_UP_ANIM );
		interests.Add(Notifications.GAME_WILL_RESTART);

		return interests;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);

		switch(notification.Name)
		{
			case Notifications.MODULE_SETTING_KAIAM_LOGIN_COMPLETE:
			case Notifications.MODULE_SETTING_KAIAM_SIGNUP_COMPLETE:
			// These events only re-arm firstLogin; the GATA login itself waits for the next
			// sign-in.
			case Notifications.NOTIFY_PRIVETOR_ID_RELOGIN:
				firstLogin = true;
				break;
			case Notifications.COMMAND_SIGN_IN_COMPLETE:
			{
				UserVO user = notification.Body as UserVO;
				if(firstLogin)
				{
					firstLogin = false;
					GATA.GATALogin(user.uid.ToString());
				}
				// A role is created when either the user status or the world status is 0, before
				// RoleLogin is sent. RoleLogin runs on every sign-in.
				if(user.userStatus == 0 || user.userWorldStatus == 0)
				{
					GATA.RoleCreate(user.uid.ToString(), user.world.ToString());
				}
				isLogin = true;
				GATA.RoleLogin(user.uid.ToString(), user.world.ToString(), user.playerInfo.level);
			}				
				break;
			case Notifications.MODULE_LEVEL_UP_ANIM:
			{
				PlayerInfo playerInfo = notification.Body as PlayerInfo;
				GATA.SetLevel(ApplicationVO.uid, playerInfo.level);
			}
				break;
			
			case Notifications.GAME_WILL_RESTART:
				if(isLogin)
				{
					isLogin = false;
					GATA.RoleLogout(ApplicationVO.uid);
				}
				break;
			default:
				break;
		}
	}
}
