/*
 * Shows a row of daily chests and turns its three buttons into action strings for actionHandler,
 * which must be set before any click. Each SetContent call destroys the previous chest items and
 * clones the hidden prefab once per chest into the grid. It shows the claim button only if at
 * least one chest can be opened. The refresh label is empty while a free chance exists.
 */
using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;

/**
 * The daily chests: a row of chests, today's opened by the claim button ("dc_claim"); the refresh button
 * ("dc_refresh") renews the row, free when the free chance is there; "dc_close" closes it.
 */
public class DailyChestView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public UIGrid grid;
	public DailyChestItem itemPrefab;
	public GameObject claimButton;
	public GameObject refreshButton;
	public UILabel refreshLabel;
	public GameObject closeButton;

	private List<DailyChestItem> items = new List<DailyChestItem>();

	void Awake()
	{
		// The template stays hidden so it never appears in the grid; each clone is switched back
		// on after it is added.
		itemPrefab.gameObject.SetActive(false);
		UIEventListener.Get(claimButton).onClick = delegate(GameObject go) { actionHandler.handleAction("dc_claim", null, this); };
		UIEventListener.Get(refreshButton).onClick = delegate(GameObject go) { actionHandler.handleAction("dc_refresh", null, this); };
		UIEventListener.Get(closeButton).onClick = delegate(GameObject go) { actionHandler.handleAction("dc_close", null, this); };
	}

	public void SetContent(DailyChest.DailyChestVO vo)
	{
		foreach (DailyChestItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		bool canOpen = false;
		foreach (DailyChest.DailyChestItemVO chest in vo.chests)
		{
			DailyChestItem item = NGUITools.AddChild(grid.gameObject, itemPrefab.gameObject).GetComponent<DailyChestItem>();
			item.gameObject.SetActive(true);
			item.SetContent(chest);
			items.Add(item);
			// One openable chest is enough to show the claim button; an empty chests list keeps it
			// hidden.
			canOpen |= chest.status == DailyChest.DailyChestItemVO.CHEST_CAN_OPEN;
		}
		// The grid lays out the new children on its next update rather than at once.
		grid.repositionNow = true;
		claimButton.SetActive(canOpen);
		refreshLabel.text = vo.IsFreeChance() ? string.Empty : vo.toFree.ToString();
	}
}
