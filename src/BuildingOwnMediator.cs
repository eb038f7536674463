/*
 * Mediates the own strongholds module. A gvg_building_own page fills the view and pushes the
 * module once. Tapping a stronghold asks NewGvGProxy for that stronghold's defence party by id,
 * and the defenders button asks for the guild's defenders.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The guild's own strongholds (guild war period 3, from the guild main page): edit a stronghold's defence party
 * or review the defenders.
 */
public class BuildingOwnMediator : GameModuleMediator
{
	public const string NAME = "BuildingOwnMediator";

	public BuildingOwnMediator(BuildingOwnView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public BuildingOwnView innerView
	{
		get { return ViewComponent as BuildingOwnView; }
	}

	public override string GetModuleName()
	{
		return NameHelper.GVG_BUILDING_OWN;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("gvg_building_own");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "gvg_building_own":
				innerView.SetContent(notification.Body as GvGOwnBuildingPageVO);
				if (!isActive)
				{
					// Later pages refresh the view in place instead of pushing the module again.
					Push(false);
				}
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case BuildingOwnView.AC_EDIT_PARTY:
				// data is the GvGBuildingVO set on the row by BuildingOwnView.SetContent; only its
				// id goes to the request.
				NewGvGProxy.Instance.RequestGvGParty((data as GvGBuildingVO).id);
				break;
			case BuildingOwnView.AC_DEFENDERS:
				NewGvGProxy.Instance.RequestDefenders();
				break;
		}
	}
}
