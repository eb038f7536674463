/*
 * Connects the GuildGateView (create or join a guild) to the module system. It opens the view on
 * notification_open_guild_gate and turns the view's three button actions into module navigation or
 * proxy calls. The constructor registers itself as the view's action handler, so the view's clicks
 * only work after this mediator has been built. While shown, the screen mask is fully opaque and
 * the side bar is hidden. Switching out restores the 0.6-alpha mask.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class GuildGateMediator : GuildModuleMediator
{
    public const string NAME = "GuildGateMediator";
	private GuildGateView guildGateView;

    public GuildGateMediator(GuildGateView view) : base(GuildGateMediator.NAME, view)
    {
        view.actionHandler = this;
		guildGateView = view;
    }

    public override string GetModuleName()
    {
        return "module_guild_gate";
    }

	public override IList<string> ListNotificationInterests()
    {
        IList<string> notificationInterests = base.ListNotificationInterests();
		notificationInterests.Add("notification_open_guild_gate");
        return notificationInterests;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        
        object data = notification.Body;
        switch (notification.Name)
        {
			case "notification_open_guild_gate":
				GuildVO tempVO = data as GuildVO;
				// The view is filled before the module is pushed, so it shows the new data as it
				// appears.
				guildGateView.SetContent(tempVO);
				Push(false);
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
		GuildProxy guildProxy = (Facade.RetrieveProxy("GuildProxy") as GuildProxy);
        switch (action)
        {
			case "action_create_btn_clicked":
                // The gate is popped first, then the create module is opened with the GuildVO the
                // view last received.
                Pop(true);
				SendNotification("notification_open_guild_create", guildGateView.vo);
                break;
			case "action_join_btn_clicked":
				// Starts a guild lookup with an empty prefix. Its page size is the same
				// LOOKUP_COUNT that GuildJoinView uses to decide whether to offer a "see more"
				// row.
				guildProxy.lookupGuild(string.Empty, "0", GuildJoinView.LOOKUP_COUNT, true, 4);
				break;
			case "action_close_btn_clicked":
				Pop(true);
				break;
        }
    }
}
