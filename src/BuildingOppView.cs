/*
 * Shows two grids of BuildingItem rows built by the shared FillGrid: the enemy strongholds and the
 * own defence panel. Enemy rows report AC_ENTER_BUILDING and the defence button reports
 * AC_SELF_DEFENCE to actionHandler. Defence rows get no click handler.
 */
using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;

/**
 * The enemy guild's strongholds in the guild war: picking one enters it; the defence button shows
 * the guild's own strongholds as the enemy attacks them.
 */
public class BuildingOppView : MonoBehaviour
{
	public const string AC_ENTER_BUILDING = "ac_enter_building";
	public const string AC_SELF_DEFENCE = "ac_self_defence";

	public UIGrid grid;
	public BuildingItem itemPrefab;
	public GameObject defenceButton;
	/** the own strongholds, shown by the defence button */
	public GameObject defencePanel;
	public UIGrid defenceGrid;
	public IActionHandler actionHandler;

	private List<BuildingItem> items = new List<BuildingItem>();
	private List<BuildingItem> defenceItems = new List<BuildingItem>();

	void Start()
	{
		UIEventListener.Get(defenceButton).onClick = OnDefenceClicked;
	}

	public void SetContent(GvGOppBuildingPageVO vo)
	{
		// A new enemy page always hides the defence panel again.
		defencePanel.SetActive(false);
		FillGrid(grid, items, vo.buildings, OnBuildingClicked);
	}

	public void SetDefenceContent(GvGOppBuildingPageVO vo)
	{
		defencePanel.SetActive(true);
		// A null onClick means a tap on a defence row does nothing, because BuildingItem.OnClick
		// checks for null.
		FillGrid(defenceGrid, defenceItems, vo.buildings, null);
	}

	/// <summary>
	/// Rebuilds one grid. It destroys that grid's previous rows and clears the matching list, so
	/// each grid keeps its own row list. It then adds one row per building, labelled with name and
	/// index; a null array leaves the grid empty.
	/// </summary>
	void FillGrid(UIGrid target, List<BuildingItem> list, GvGBuildingVO[] buildings, System.Action<BuildingItem> onClick)
	{
		foreach (BuildingItem item in list)
		{
			Destroy(item.gameObject);
		}
		list.Clear();
		for (int i = 0; buildings != null && i < buildings.Length; i++)
		{
			BuildingItem item = Instantiate(itemPrefab) as BuildingItem;
			item.transform.parent = target.transform;
			item.transform.localScale = Vector3.one;
			// Row names use the building id, so distinct ids give distinct object names.
			item.name = "building_" + buildings[i].id;
			item.SetContent(buildings[i].name + " " + buildings[i].index, buildings[i]);
			item.onClick = onClick;
			list.Add(item);
		}
		target.Reposition();
	}

	void OnBuildingClicked(BuildingItem item)
	{
		actionHandler.handleAction(AC_ENTER_BUILDING, item.data, this);
	}

	void OnDefenceClicked(GameObject go)
	{
		actionHandler.handleAction(AC_SELF_DEFENCE, null, this);
	}
}
