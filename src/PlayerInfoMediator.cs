/*
 * Shows either the player's own profile or another player's in one view, tracking which one in
 * isSelf. Own-profile refreshes and returns redraw from inforProxy.data only when isSelf is set.
 * The view's rename and points actions go to the proxy and to the point dispatch module.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The profile: one's own ("module_player_info": the leader avatar of the home screen, the ranking lists)
 * or another player's ("module_player_info_other", OtherInfoVO from PlayerInfoProxy.GetOtherPlayerInfo).
 */
public class PlayerInfoMediator : GameModuleMediator
{
	public new const string NAME = "PlayerInfoMediator";

	/// <summary>
	/// Set by whichever profile notification came last; it guards the refresh and the return
	/// redraw.
	/// </summary>
	private bool isSelf = true;

	public PlayerInfoMediator(PlayerInfoView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public PlayerInfoView playerInfoView
	{
		get
		{
			return ViewComponent as PlayerInfoView;
		}
	}

	public override string GetModuleName()
	{
		return NameHelper.module_player_info;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_player_info");
		list.Add("module_player_info_other");
		list.Add("player_info_refresh");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_player_info":
				isSelf = true;
				// Push happens only when isPeek() is false; otherwise the already pushed view is
				// just refilled.
				if (!isPeek())
				{
					Push(false);
				}
				playerInfoView.SetContent(inforProxy.data, true);
				break;
			case "module_player_info_other":
				OtherInfoVO other = notification.Body as OtherInfoVO;
				isSelf = false;
				if (!isPeek())
				{
					Push(false);
				}
				playerInfoView.SetContent(other.info, false, other.guild);
				break;
			case "player_info_refresh":
				// Ignored while another player's profile is shown, so own data does not overwrite
				// it.
				if (isActive && isSelf)
				{
					playerInfoView.SetContent(inforProxy.data, true);
				}
				break;
		}
	}

	public override void OnModuleReturned(string lastModule)
	{
		// A return to another player's profile keeps its content as shown.
		if (isSelf)
		{
			playerInfoView.SetContent(inforProxy.data, true);
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "ac_player_rename":
				string name = data as string;
				// No request is sent for an empty name or the current one.
				if (!string.IsNullOrEmpty(name) && name != inforProxy.data.name)
				{
					inforProxy.ChangeName(name);
				}
				break;
			case "ac_player_points":
				SendNotification(NameHelper.module_points_dispatch);
				break;
		}
	}
}
