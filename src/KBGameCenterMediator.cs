using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PrivetorLab.Core;
using PrivetorLab.Social;

/**
 * Google Play Games: the home's game center button ("command_gamecenter_open") and the setting screen's
 * achievements and leaderboards ("command_open_achievement", "command_open_leaderboard") ask the player to
 * sign in first; once signed in, the id is linked to the account through "command_login_with_openid"
 * (OpenIdMediator, type "googleplay").
 */
public class KBGameCenterMediator : Mediator, IActionHandler
{
	public new const string NAME = "KBGameCenterMediator";

	public KBGameCenterMediator(GoogleGameCenter view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public GoogleGameCenter gameCenter
	{
		get { return ViewComponent as GoogleGameCenter; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("command_gamecenter_open");
		list.Add("command_open_achievement");
		list.Add("command_open_leaderboard");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		if (!gameCenter.IsAuthenticated())
		{
			gameCenter.ManualAuthenticate();
			return;
		}
		switch (notification.Name)
		{
			case "command_gamecenter_open":
			case "command_open_achievement":
				gameCenter.ShowAchievements();
				break;
			case "command_open_leaderboard":
				gameCenter.ShowLeaderboards();
				break;
		}
	}

	public void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case GoogleGameCenter.AC_LOGIN_SUCCESS:
				OpenIdLoginRequestVO vo = new OpenIdLoginRequestVO();
				vo.openId = data as string;
				vo.type = "googleplay";
				vo.token = KGoogleService.getInstance().GetAccessToken();
				SendNotification("command_login_with_openid", vo);
				break;
		}
	}
}
