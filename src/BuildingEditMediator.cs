/*
 * Mediates the stronghold defenders module. Its view gets a GvGBuildingEditVO and is pushed as a
 * module the first time one arrives. The view's remove and close buttons come back through
 * handleAction: a removal goes to NewGvGProxy.RemoveDefender, and close pops the module.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The guild's stronghold defenders (NewGvGProxy.RequestDefenders, from the own strongholds page): a removed defender
 * leaves the list, which is asked again.
 */
public class BuildingEditMediator : GameModuleMediator
{
	public const string NAME = "BuildingEditMediator";

	public BuildingEditMediator(BuildingEditView view) : base(NAME, view)
	{
		// Routes the view's remove and close buttons into handleAction below.
		view.actionHandler = this;
	}

	public BuildingEditView innerView
	{
		get { return ViewComponent as BuildingEditView; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_building_edit;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_building_edit");
		list.Add("module_building_edit_remove");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_building_edit":
				innerView.SetContent(notification.Body as GvGBuildingEditVO);
				// The module is pushed only on the first arrival; a later list, such as one after
				// a removal, just replaces the rows in place.
				if (!isActive)
				{
					Push(false);
				}
				break;
			case "module_building_edit_remove":
				// Only a successful removal asks for the defenders again; after a failure the
				// shown list stays as it is.
				if ((notification.Body as GvGBuildingRemoveDefenderVO).success)
				{
					NewGvGProxy.Instance.RequestDefenders();
				}
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case BuildingEditView.AC_REMOVE_DEFENDER:
				GvGBuildingEditVO.DefenderVO defender = data as GvGBuildingEditVO.DefenderVO;
				// data is the DefenderVO that BuildingEditView.SetContent attached to the clicked
				// row.
				NewGvGProxy.Instance.RemoveDefender(defender.buildingId, defender.memUid);
				break;
			case BuildingEditView.AC_CLOSE:
				Pop(true);
				break;
		}
	}
}
