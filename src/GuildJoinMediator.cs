/*
 * Mediates the guild search screen. View buttons arrive in handleAction, which calls GuildProxy
 * lookups, and lookup results come back as notifications that refill the view. The first result
 * set pushes this module on screen; refresh results only update the view. Switching in shows a
 * screen mask; switching out hides the mask and frees the crest style and emblem textures pooled
 * while the list was shown.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class GuildJoinMediator : GuildModuleMediator 
{
	#region Constants

	public new const string NAME = "GuildJoinMediator"; 
	
	#endregion

	public GuildJoinMediator(GuildJoinView view)
		: base(NAME, view)
	{
		// Registering as the view's action handler is what routes its button actions into
		// handleAction.
		view.actionHandler = this;
		guildJoinView = view;
	}
	
	public override string GetModuleName() 
	{
		return "module_guild_join";
	}
	
	public override IList<string> ListNotificationInterests ()
	{
		IList<string> list = base.ListNotificationInterests ();
		list.Add("notification_lookup_guild_response");
		list.Add("notification_lookup_guild_refresh_response");
		return list;
	}
	
	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		string notificationName = notification.Name;
		object body = notification.Body;
		
		switch (notificationName)
		{
			case "notification_lookup_guild_response":
				GuildLookupVO lookupVO = body as GuildLookupVO;
				guildJoinView.SetContent(lookupVO);
				// Push runs only after the content is set, so the screen appears already filled.
				Push();
				break;
			case "notification_lookup_guild_refresh_response":
				GuildLookupVO lookupVORefresh = body as GuildLookupVO;
				guildJoinView.SetContent(lookupVORefresh);
				break;
			case "notification_join_guild_response":
				break;
		}
	}
	
	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.ShowScreenMask(true, false, false, null, null, 1f);
	}
	
	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
		
		AssetPool.Instance.Release(AssetPoolId.CREST_STYLE);
		AssetPool.Instance.Release(AssetPoolId.CREST_EMBLEM);
	}
	
	public override void handleAction (string action, object data, object sender)
	{
		GuildJoinView guildJoinViewLocal = sender as GuildJoinView;
		
		GuildProxy guildProxyLocal = Facade.RetrieveProxy("GuildProxy") as GuildProxy;
		
		switch(action)
		{
		case "action_search_btn_clicked":
			// A new search starts at page "0"; a refresh asks for the nextPage stored in the
			// view's last result.
			guildProxyLocal.lookupGuild(guildJoinViewLocal.lastPrefix, "0", 
			                            GuildJoinView.LOOKUP_COUNT, false);
			break;
		case "action_refresh_page":
			guildProxyLocal.lookupGuild(guildJoinViewLocal.lastPrefix, guildJoinViewLocal.vo.nextPage.ToString(), 
			                            GuildJoinView.LOOKUP_COUNT, false);
			break;
		case "action_close_btn_clicked":
			guildJoinViewLocal.ClearJoinList();
			Pop();
			break;
		case "action_join_btn_clicked":
			Pop();
			break;
		}		
	}
	
	
	
	#region UI proxies
	
	private GuildJoinView guildJoinView;
	
	#endregion

}
