using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;

/**
 * The pirate boat (gambling) shop: its lots, each bought for a random card ("gs_buy" with the lot),
 * and the refresh button ("gs_refresh"), sent to actionHandler.
 */
public class GamblingShopView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public UIGrid grid;
	public GamblingShopItem itemPrefab;
	public GameObject refreshButton;

	private List<GamblingShopItem> items = new List<GamblingShopItem>();

	void Awake()
	{
		itemPrefab.gameObject.SetActive(false);
		UIEventListener.Get(refreshButton).onClick = delegate(GameObject go)
		{
			actionHandler.handleAction("gs_refresh", null, this);
		};
	}

	public void SetContent(GamblingShopVO vo)
	{
		foreach (GamblingShopItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		if (vo.items == null)
		{
			return;
		}
		foreach (GamblingShopItemVO itemVO in vo.items)
		{
			GamblingShopItem item = NGUITools.AddChild(grid.gameObject, itemPrefab.gameObject).GetComponent<GamblingShopItem>();
			item.gameObject.SetActive(true);
			item.SetContent(itemVO);
			item.buyHandler = delegate(GamblingShopItemVO lot)
			{
				actionHandler.handleAction("gs_buy", lot, this);
			};
			items.Add(item);
		}
		grid.repositionNow = true;
	}
}
