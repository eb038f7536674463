using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The flag screen, opened by "module_flag" with a FlagVO (the guild page's flag, for its leader and
 * officers): the player steps through the flags and saves one, through GuildProxy.SaveFlag
 * (GuildService.setFlag) for a guild's flag or PlayerInfoProxy.SaveFlag (FlagService.setFlag) for the
 * player's; the screen closes when the save is answered.
 */
public class FlagMediator : GameModuleMediator
{
	public new const string NAME = "FlagMediator";

	private FlagVO data;

	public FlagMediator(FlagView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public FlagView flagView
	{
		get { return ViewComponent as FlagView; }
	}

	public override string GetModuleName()
	{
		return "module_flag";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_flag");
		list.Add("module_save_guild_flag_ok");
		list.Add("module_save_player_flag_ok");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_flag":
				data = notification.Body as FlagVO;
				Push(false);
				flagView.ShowFlag(data.id);
				break;
			case "module_save_player_flag_ok":
				inforProxy.data.flagId = flagView.FlagId;
				if (isActive)
				{
					Pop(true);
				}
				break;
			case "module_save_guild_flag_ok":
				if (isActive)
				{
					Pop(true);
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case FlagView.AC_SAVE:
				int flagId = (int)data;
				if (this.data.type == FlagType.GUILD)
				{
					(Facade.RetrieveProxy("GuildProxy") as GuildProxy).SaveFlag(flagId);
				}
				else
				{
					inforProxy.SaveFlag(flagId);
				}
				break;
			case FlagView.AC_CLOSE:
				Pop(true);
				break;
		}
	}
}
