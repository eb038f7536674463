/*
 * Lists defenders as BuildingItem rows under a UIGrid. Each row's button and the close button
 * report to actionHandler as AC_REMOVE_DEFENDER or AC_CLOSE, so actionHandler must be set before a
 * click.
 */
using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;

/**
 * The guild's stronghold defenders, each with the stronghold they defend and a button to remove them.
 */
public class BuildingEditView : MonoBehaviour
{
	public const string AC_REMOVE_DEFENDER = "ac_remove_defender";
	public const string AC_CLOSE = "ac_close";

	public UIGrid grid;
	public BuildingItem itemPrefab;
	public GameObject closeButton;
	public IActionHandler actionHandler;

	private List<BuildingItem> items = new List<BuildingItem>();

	void Start()
	{
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	public void SetContent(GvGBuildingEditVO vo)
	{
		// All earlier rows are destroyed first, so each call shows only the latest list. A null
		// defenders array leaves the grid empty.
		foreach (BuildingItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		for (int i = 0; vo.defenders != null && i < vo.defenders.Length; i++)
		{
			GvGBuildingEditVO.DefenderVO defender = vo.defenders[i];
			BuildingItem item = Instantiate(itemPrefab) as BuildingItem;
			item.transform.parent = grid.transform;
			item.transform.localScale = Vector3.one;
			// The row name joins member uid and building id, so one member defending two
			// strongholds gets two distinct rows.
			item.name = "defender_" + defender.memUid + "_" + defender.buildingId;
			item.SetContent(defender.memName + " " + defender.buildingName, defender);
			item.onClick = OnRemoveClicked;
			items.Add(item);
		}
		// Lays out the new rows.
		grid.Reposition();
	}

	void OnRemoveClicked(BuildingItem item)
	{
		// Passes the row's DefenderVO, set by SetContent, as the action data.
		actionHandler.handleAction(AC_REMOVE_DEFENDER, item.data, this);
	}

	void OnCloseClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CLOSE, null, this);
	}
}
