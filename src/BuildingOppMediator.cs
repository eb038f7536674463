/*
 * Mediates the enemy strongholds module. A gvg_building_opp page fills the view and pushes the
 * module once. A get_self_defency_info page fills only the defence panel. Picking a stronghold
 * hands its GvGBuildingVO to GVGQuestProxy.EnterQuest, and the defence button asks NewGvGProxy for
 * the own defence.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The enemy guild's strongholds (guild war period 5, from the guild main page): picking one enters its quest
 * (GVGQuestProxy.EnterQuest -> gvg_quest_enter); the own defence is shown on request.
 */
public class BuildingOppMediator : GameModuleMediator
{
	public const string NAME = "BuildingOppMediator";

	public BuildingOppMediator(BuildingOppView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public BuildingOppView innerView
	{
		get { return ViewComponent as BuildingOppView; }
	}

	public override string GetModuleName()
	{
		return NameHelper.GVG_BUILDING_OPP;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("gvg_building_opp");
		list.Add("get_self_defency_info");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "gvg_building_opp":
				innerView.SetContent(notification.Body as GvGOppBuildingPageVO);
				// Pushed only when not already showing; a repeated page refreshes the rows without
				// a second push.
				if (!isActive)
				{
					Push(false);
				}
				break;
			case "get_self_defency_info":
				// The own defence answer opens the defence panel over the page without pushing the
				// module again.
				innerView.SetDefenceContent(notification.Body as GvGOppBuildingPageVO);
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case BuildingOppView.AC_ENTER_BUILDING:
				// The quest proxy is looked up from the facade on each click.
				GVGQuestProxy questProxy = Facade.RetrieveProxy(GVGQuestProxy.NAME) as GVGQuestProxy;
				// data is the GvGBuildingVO that BuildingOppView.FillGrid attached to the clicked
				// row.
				questProxy.EnterQuest(data as GvGBuildingVO);
				break;
			case BuildingOppView.AC_SELF_DEFENCE:
				NewGvGProxy.Instance.GetSelfDefencyInfo();
				break;
		}
	}
}
