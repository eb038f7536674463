/*
 * Connects the create-guild view to the guild proxy. An open notification fills the view with the
 * cost from the GuildVO body and pushes this module. A create click sends the view's name,
 * description and join type to guildProxy.createGuild, and a close click pops the module. The
 * success notification pops it only while it is the active module.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * Creating a guild (opened from the guild gate); once created, the crest editor follows (GuildProxy.CheckCrestRes).
 */
public class GuildCreateMediator : GuildModuleMediator
{
	public const string NAME = "GuildCreateMediator";
	private GuildCreateView guildCreateView;

	public GuildCreateMediator(GuildCreateView view) : base(GuildCreateMediator.NAME, view)
	{
		// Set before any click can happen, so the view's buttons reach handleAction below; a view
		// without it has a null handler.
		view.actionHandler = this;
		guildCreateView = view;
	}

	public override string GetModuleName()
	{
		return "module_guild_create";
	}

	public override IList<string> ListNotificationInterests()
	{
		// Starts from the base list so inherited interests are still delivered; the two names here
		// are only added to it.
		IList<string> notificationInterests = base.ListNotificationInterests();
		notificationInterests.Add("notification_open_guild_create");
		notificationInterests.Add("notification_creat_succ");
		return notificationInterests;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "notification_open_guild_create":
				guildCreateView.SetContent(notification.Body as GuildVO);
				Push(false);
				break;
			case "notification_creat_succ":
				// The success notification can arrive while this module is not the one shown, and
				// popping then would remove some other module.
				if (isActive)
				{
					Pop(false);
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
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case GuildCreateView.AC_CREATE_BTN_CLICKED:
				// The join type is kept as an int by the view and sent as its string form.
				guildProxy.createGuild(guildCreateView.GuildName, guildCreateView.GuildDesc, guildCreateView.JoinType.ToString());
				break;
			case GuildCreateView.AC_CLOSE_BTN_CLICKED:
				Pop(true);
				break;
		}
	}
}
