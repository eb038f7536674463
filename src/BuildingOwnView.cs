/*
 * Lists the own strongholds as BuildingItem rows. Each row's button sends AC_EDIT_PARTY with its
 * GvGBuildingVO to actionHandler, and a separate button sends AC_DEFENDERS.
 */
using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;

/**
 * The guild's own strongholds in the guild war; a stronghold's button edits its defence party,
 * the defenders button lists the guild's defenders.
 */
public class BuildingOwnView : MonoBehaviour
{
	public const string AC_EDIT_PARTY = "ac_edit_party";
	public const string AC_DEFENDERS = "ac_defenders";

	public UIGrid grid;
	public BuildingItem itemPrefab;
	public GameObject defendersButton;
	public IActionHandler actionHandler;

	private List<BuildingItem> items = new List<BuildingItem>();

	void Start()
	{
		UIEventListener.Get(defendersButton).onClick = OnDefendersClicked;
	}

	public void SetContent(GvGOwnBuildingPageVO vo)
	{
		// Earlier rows are destroyed before the rebuild, so repeated pages never stack rows.
		foreach (BuildingItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		// A null buildings array just leaves the grid empty.
		for (int i = 0; vo.buildings != null && i < vo.buildings.Length; i++)
		{
			BuildingItem item = Instantiate(itemPrefab) as BuildingItem;
			item.transform.parent = grid.transform;
			item.transform.localScale = Vector3.one;
			item.name = "building_" + vo.buildings[i].id;
			item.SetContent(vo.buildings[i].name + " " + vo.buildings[i].index, vo.buildings[i]);
			item.onClick = OnBuildingClicked;
			items.Add(item);
		}
		// Lays out the freshly added rows.
		grid.Reposition();
	}

	void OnBuildingClicked(BuildingItem item)
	{
		actionHandler.handleAction(AC_EDIT_PARTY, item.data, this);
	}

	void OnDefendersClicked(GameObject go)
	{
		actionHandler.handleAction(AC_DEFENDERS, null, this);
	}
}
