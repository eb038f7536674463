/*
 * Lays out the guild base from a GvGEnterBaseVO, placing each building on a grid of cellWidth by
 * cellHeight. Clicks on a building open its menu, or during a move feed the swap logic. The menu
 * buttons send the selected building's index to GvGProxy. Drop-down views are kept one per action
 * name until they report that their pop has finished. StartMove takes a snapshot of positions, so
 * SaveMove sends only the buildings that changed and CancelMove can put them all back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * The guild base: the guild's top bar (name, wins and losses, time until the war), its buildings, the menu of the
 * selected building (upgrade, information), the drop-down views opened from it and the leader's moving of buildings
 * (pick a building, then the one to swap places with; save or cancel).
 */
public class GvGBaseView : MonoBehaviour
{
	public UILabel lblGuildName;
	public UILabel lblRecord;
	public UILabel lblLeftTime;

	public GvGBuilding buildingPrefab;
	public Transform buildingRoot;
	public float cellWidth = 200f;
	public float cellHeight = 160f;

	public GameObject buildingMenu;
	public UIImageButton UpgradeBtn;
	public UIImageButton InforBtn;
	public GameObject moveBar;

	public GameObject DropPanel;
	public GvGBaseUpgrade upgradePrefab;
	public GvGDonateView donatePrefab;
	public GvGBuildingInfo buildingInfoPrefab;
	public GvGEditMembers editMembersPrefab;

	GvGEnterBaseVO baseVO;
	/// <summary>
	/// The realtimeSinceStartup at SetContent, so the countdown can be worked out locally from
	/// leftTimeSec.
	/// </summary>
	float contentTime;
	/// <summary>
	/// A pool that only grows: extra instances are hidden, not destroyed, and reused by the next
	/// SetContent.
	/// </summary>
	List<GvGBuilding> buildings = new List<GvGBuilding>();
	GvGBuilding selected;
	/// <summary>
	/// Keyed by the action name that opened the view, so each action has at most one open view.
	/// </summary>
	Dictionary<string, DropDownItem> dropDownViews = new Dictionary<string, DropDownItem>();

	bool isMoving;
	GvGBuilding moveSource;
	/// <summary>
	/// Positions when StartMove was called; its keys decide which buildings SaveMove compares and
	/// CancelMove restores.
	/// </summary>
	Dictionary<GvGBuilding, Vector2> positionsBeforeMove = new Dictionary<GvGBuilding, Vector2>();
	bool showIndicator;

	void Start()
	{
		UIEventListener.Get(UpgradeBtn.gameObject).onClick = OnClickUpgrade;
		UIEventListener.Get(InforBtn.gameObject).onClick = OnClickInfo;
	}

	public void SetContent(GvGEnterBaseVO vo)
	{
		if (vo == null)
			return;
		baseVO = vo;
		contentTime = Time.realtimeSinceStartup;
		if (lblGuildName != null && vo.guildInfo != null)
			lblGuildName.text = vo.guildInfo.name;
		if (lblRecord != null)
			lblRecord.text = vo.victoryNum + " / " + vo.failNum;
		updateLeftTime();

		// A null list counts as empty, so every pooled building gets hidden.
		GvGBuildingData[] data = vo.buildings ?? new GvGBuildingData[0];
		for (int i = 0; i < data.Length; i++)
		{
			if (i >= buildings.Count)
			{
				GvGBuilding b = Instantiate(buildingPrefab) as GvGBuilding;
				b.transform.parent = buildingRoot;
				b.transform.localScale = Vector3.one;
				// The handler is added only when the instance is created, so a reused building is
				// not subscribed twice.
				b.clickHandler += OnClickBuilding;
				buildings.Add(b);
			}
			buildings[i].gameObject.SetActive(true);
			// The data is set before placing, because PlaceBuilding reads the position from
			// buildingVO.
			buildings[i].SetContentInNoGround(data[i]);
			PlaceBuilding(buildings[i]);
		}
		for (int i = data.Length; i < buildings.Count; i++)
			buildings[i].gameObject.SetActive(false);
		UpdateShowIndicator();
		UpdateSidebar();
	}

	/** The time left until the guild war, called every game tick. */
	public void updateLeftTime()
	{
		if (baseVO == null || lblLeftTime == null)
			return;
		// Example: leftTimeSec 3600 and 90 s since SetContent give 3510.
		int left = baseVO.leftTimeSec - (int)(Time.realtimeSinceStartup - contentTime);
		lblLeftTime.text = baseVO.isWarStart ? string.Empty : ABP.ComputeTimeString(left);
	}

	/** The building the FTE points at: the first one. */
	public GameObject getFTEBuilding()
	{
		return buildings.Count > 0 ? buildings[0].gameObject : null;
	}

	public void UpdateSidebar()
	{
		// An identity of 1 counts as leader; the move bar shows only for a leader while moving.
		bool leader = baseVO != null && baseVO.identity == 1;
		if (moveBar != null)
			moveBar.SetActive(leader && isMoving);
	}

	void OnClickBuilding(object sender, EventArgs e)
	{
		GvGBuilding building = sender as GvGBuilding;
		// In move mode a click picks or swaps a building and never opens the menu.
		if (isMoving)
		{
			MoveBuilding(building);
			return;
		}
		selected = building;
		buildingMenu.SetActive(true);
		buildingMenu.transform.position = building.transform.position;
	}

	/// <summary>
	/// With keepSelection true, selected survives, so a drop-down opened next can still read it for
	/// SelectedBuildingData.
	/// </summary>
	public void _unshowBuildingMenu(bool keepSelection, bool immediately)
	{
		buildingMenu.SetActive(false);
		if (!keepSelection)
			selected = null;
	}

	void OnClickUpgrade(GameObject go)
	{
		if (selected == null || selected.buildingVO == null)
			return;
		GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
		proxy.EnterBuildingUpgrade(selected.buildingVO.index);
		_unshowBuildingMenu(true, true);
	}

	void OnClickInfo(GameObject go)
	{
		if (selected == null || selected.buildingVO == null)
			return;
		GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
		proxy.GetBuildingInfo(selected.buildingVO.index);
		_unshowBuildingMenu(true, true);
	}

	public void ShowDropDownView(string action, object content)
	{
		// A view that is already open only gets new content; no second instance is made.
		if (dropDownViews.ContainsKey(action))
		{
			dropDownViews[action].SetContent(content);
			return;
		}
		DropDownItem item = null;
		switch (action)
		{
			case NotificationNames.module_gvgBaseUpgrade:
				item = Instantiate(upgradePrefab) as GvGBaseUpgrade;
				break;
			case NotificationNames.module_gvgDonate:
				item = Instantiate(donatePrefab) as GvGDonateView;
				break;
			case NotificationNames.module_gvgBuildingInfo:
				item = Instantiate(buildingInfoPrefab) as GvGBuildingInfo;
				break;
			case NotificationNames.module_gvg_editmembers:
				item = Instantiate(editMembersPrefab) as GvGEditMembers;
				break;
		}
		// Action names not listed above are ignored.
		if (item == null)
			return;
		dropDownViews[action] = item;
		item.SelectedBuildingData = selected != null ? selected.buildingVO : null;
		item.gameObject.SetActive(true);
		item.transform.parent = DropPanel.transform;
		// Each new view goes 200 further along z: the first at -215, the second at -415.
		item.transform.localPosition = new Vector3(0f, 0f, -15 - dropDownViews.Count * 200);
		item.transform.localScale = Vector3.one;
		// Removal on pop uses item.GetName(), so the entry is dropped only if that name equals the
		// action used as the key here.
		item.popFinishHandler += CloseDropDownView;
		item.SetContent(content);
		item.startDrop();
	}

	public DropDownItem getDropDownView(string name)
	{
		DropDownItem item;
		return dropDownViews.TryGetValue(name, out item) ? item : null;
	}

	void CloseDropDownView(object sender, EventArgs e)
	{
		DropDownItem item = (DropDownItem)sender;
		dropDownViews.Remove(item.GetName());
		item.ClearContent();
		item.transform.parent = null;
		GameObject.Destroy(item.gameObject);
	}

	public void ClearDropDownView()
	{
		foreach (DropDownItem item in dropDownViews.Values)
		{
			if (item != null)
			{
				item.transform.parent = null;
				GameObject.Destroy(item.gameObject);
			}
		}
		dropDownViews.Clear();
	}

	public void StartMove()
	{
		// The menu closes and the selection is cleared before move mode starts.
		_unshowBuildingMenu(false, true);
		isMoving = true;
		moveSource = null;
		positionsBeforeMove.Clear();
		foreach (GvGBuilding b in buildings)
		{
			if (b.buildingVO != null)
				positionsBeforeMove[b] = new Vector2(b.buildingVO.xPosition, b.buildingVO.yPosition);
		}
		UpdateMovingBuildings();
		UpdateSidebar();
	}

	/** First click: the building to move; second click: the building it swaps places with. */
	void MoveBuilding(GvGBuilding building)
	{
		if (building.buildingVO == null)
			return;
		// Clicking the picked source again unpicks it; otherwise the clicked building becomes the
		// source.
		if (moveSource == null || moveSource == building)
		{
			moveSource = moveSource == building ? null : building;
			UpdateMovingBuildings();
			return;
		}
		GvGBuildingData a = moveSource.buildingVO;
		GvGBuildingData b = building.buildingVO;
		// Swap example: a at (1,2) and b at (3,0) end with a at (3,0) and b at (1,2).
		int x = a.xPosition, y = a.yPosition;
		a.xPosition = b.xPosition;
		a.yPosition = b.yPosition;
		b.xPosition = x;
		b.yPosition = y;
		PlaceBuilding(moveSource);
		PlaceBuilding(building);
		moveSource = null;
		UpdateMovingBuildings();
	}

	public void SaveMove()
	{
		List<GvGMoveBuildingVO> moved = new List<GvGMoveBuildingVO>();
		foreach (KeyValuePair<GvGBuilding, Vector2> kvp in positionsBeforeMove)
		{
			GvGBuildingData data = kvp.Key.buildingVO;
			// A building swapped away and back again matches its snapshot and is not sent.
			if (data.xPosition != (int)kvp.Value.x || data.yPosition != (int)kvp.Value.y)
			{
				GvGMoveBuildingVO vo = new GvGMoveBuildingVO();
				vo.index = data.index;
				vo.xPosition = data.xPosition;
				vo.yPosition = data.yPosition;
				moved.Add(vo);
			}
		}
		// With no changes, no request is made, but move mode still ends.
		if (moved.Count > 0)
		{
			GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
			proxy.MoveBuildings(moved.ToArray());
		}
		EndMove();
	}

	public void CancelMove()
	{
		foreach (KeyValuePair<GvGBuilding, Vector2> kvp in positionsBeforeMove)
		{
			// The snapshot floats hold whole grid cells, so casting back gives the exact positions
			// from before.
			kvp.Key.buildingVO.xPosition = (int)kvp.Value.x;
			kvp.Key.buildingVO.yPosition = (int)kvp.Value.y;
			PlaceBuilding(kvp.Key);
		}
		EndMove();
	}

	void EndMove()
	{
		isMoving = false;
		moveSource = null;
		positionsBeforeMove.Clear();
		UpdateMovingBuildings();
		UpdateSidebar();
	}

	/** The move masks: while moving, the picked building is the source and the others the targets. */
	public void UpdateMovingBuildings()
	{
		foreach (GvGBuilding b in buildings)
		{
			// Three states: not moving hides the move marks, moving with no source lets every
			// building be picked, and moving with a source marks it apart from the targets.
			if (!isMoving)
				b.EnableMove(false);
			else if (moveSource == null)
				b.EnableMove(true);
			else
				b.StartMove(b == moveSource);
		}
	}

	public void SetShowBuildingIndicator(bool show)
	{
		showIndicator = show;
		UpdateShowIndicator();
	}

	public void UpdateShowIndicator()
	{
		foreach (GvGBuilding b in buildings)
		{
			if (b.buildingVO == null)
				continue;
			// The indicator content is refreshed only when it is shown.
			if (showIndicator)
				b.SetIndicator();
			b.ShowIndicator(showIndicator);
		}
	}

	void PlaceBuilding(GvGBuilding b)
	{
		if (b.buildingVO != null)
			b.transform.localPosition = new Vector3(b.buildingVO.xPosition * cellWidth, -b.buildingVO.yPosition * cellHeight, 0f);
	}
}
