/*
 * Connects a GuildDetailInfo view to the module system. It opens the view when
 * notification_guild_open_profile arrives and closes it when the view reports close_profile. The
 * constructor sets the view to non-standalone mode and makes itself the view's action handler, so
 * the close button pops this module instead of only hiding the panel. While the module is shown,
 * the screen mask is fully opaque and the side bar is hidden. On switch-out the mask goes back to
 * 0.6 alpha.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class GuildDetailInfoMediator : GameModuleMediator
{
	public const string NAME = "GuildDetailInfoMediator";

    private GuildDetailInfo innerView = null;

    public GuildDetailInfoMediator(GuildDetailInfo view) : base(GuildDetailInfoMediator.NAME, view)
    {
        innerView = view;
		innerView.bStandalond = false;
        innerView.actionHandler = this;
    }

    public override string GetModuleName()
    {
        return "module_guild_detail_info";
    }

	public override IList<string> ListNotificationInterests()
    {
        IList<string> notificationInterests = base.ListNotificationInterests();
		notificationInterests.Add("notification_guild_open_profile");
        return notificationInterests;
    }


    public override void HandleNotification (INotification notification)
    {
        base.HandleNotification (notification);
        switch (notification.Name)
        {
			case "notification_guild_open_profile":
				GuildItem guildItem = notification.Body as GuildItem;
				// The module is pushed even when the body is not a GuildItem; in that case the
				// view keeps its previous content.
				Push(false);
				if(guildItem!=null){
					innerView.SetContent(guildItem);
				}
				break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        MainContainer.ShowScreenMask(true, false, false, null, null, 1f);
        MainContainer.HideSideBar(true, null);
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        
        // back to 0.6f alpha
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "close_profile":
                Pop(true);
                break;
        }
    }
}
