using System;
using UnityEngine;

/**
 * Box to sell a stack of the inventory (own or global) after choosing how many; BuyItemView reuses it to buy
 * a shop entry (SetContent(ShopVO), the count goes to OnBuyClick).
 */
public class ItemSellView : MonoBehaviour
{
	[SerializeField]
	protected NumberAdjustmentController numberAdjust;
	[SerializeField]
	protected GameObject itemRoot;				// parent of the item preview
	[SerializeField]
	protected UILabel lab_price;
	[SerializeField]
	protected GameObject go_confirm;
	[SerializeField]
	protected GameObject go_cancel;

	/** Buying a shop entry: the chosen count. */
	public event Action<int> OnBuyClick;

	/// <summary>
	/// Upper bound of the count picker. Subclasses may override it.
	/// </summary>
	protected virtual int MAX_SELL_COUNT
	{
		get { return 999; }
	}

	/** The count of the last confirmed sale. */
	public int SellCount { get; private set; }

	private CommonReward itemPreview;
	private QuestRewardNewVO sellData;
	private int sellFrom;						// 1: own inventory, 2: global inventory
	private ShopVO shopVO;

	void Awake()
	{
		if (go_confirm != null)
			UIEventListener.Get(go_confirm).onClick = OnConfirm;
		if (go_cancel != null)
			UIEventListener.Get(go_cancel).onClick = (GameObject go) => ShowIn(false);
		if (numberAdjust != null)
			numberAdjust.OnValueChanged = UpdatePrice;
	}

	public void SetInventoryItem(CommonReward prefab)
	{
		// The preview is made once and reused, so later prefabs are ignored. It goes under
		// itemRoot, or the box itself without one.
		if (itemPreview == null && prefab != null)
			itemPreview = NGUITools.AddChild(itemRoot != null ? itemRoot : gameObject, prefab.gameObject).GetComponent<CommonReward>();
	}

	public void ShowIn(bool show)
	{
		gameObject.SetActive(show);
	}

	/** Sells from the own inventory (from 1) or the global inventory (from 2), count preset. */
	public void SetContent(QuestRewardNewVO data, int count, int from)
	{
		if (data == null)
			return;
		sellData = data;
		sellFrom = from;
		// Cleared so that OnConfirm and UpdatePrice take the selling path.
		shopVO = null;
		if (itemPreview != null)
			itemPreview.SetContent(data);
		// The count is capped by the stack and MAX_SELL_COUNT, e.g. a stack of 1500 allows 999.
		numberAdjust.Max = Mathf.Min(data.count, MAX_SELL_COUNT);
		// The preset count is clamped into 1..Max.
		numberAdjust.SetCurrent(Mathf.Clamp(count, 1, numberAdjust.Max));
		UpdatePrice(numberAdjust.CurrentValue);
		ShowIn(true);
	}

	/** Buys a shop entry. */
	public void SetContent(ShopVO shopItemVO)
	{
		if (shopItemVO == null)
			return;
		shopVO = shopItemVO;
		// Cleared so that OnConfirm takes the buying path.
		sellData = null;
		ExchangeItemVO exchangeVO = shopItemVO as ExchangeItemVO;
		if (itemPreview != null && exchangeVO != null && exchangeVO.reward != null)
			itemPreview.SetContent(exchangeVO.reward);
		// A null itemCost means the entry's costs are not filled yet. FixData fills them before
		// the price is read.
		if (shopItemVO.itemCost == null)
			shopItemVO.FixData();
		numberAdjust.Max = MAX_SELL_COUNT;
		numberAdjust.SetCurrent(1);
		// The hook runs before the price is shown, so it may change the picker's range.
		HandlerShopVO(shopItemVO);
		UpdatePrice(numberAdjust.CurrentValue);
		ShowIn(true);
	}

	/** Lets a buying box apply the entry's limits. */
	protected virtual void HandlerShopVO(ShopVO shopItemVO)
	{
	}

	private void UpdatePrice(int count)
	{
		if (lab_price == null)
			return;
		int price = 0;
		if (shopVO != null)
		{
			// The entry's sale price. A sale uses the item's price from ItemProxy instead.
			price = shopVO.GetPriceSale();
		}
		else if (sellData != null && sellData.extra != null)
		{
			ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			ItemVO item = itemProxy != null ? itemProxy.FindItem(sellData.extra.subtype) : null;
			// An unknown item, or one without a price, shows 0.
			price = item != null && item.price.HasValue ? item.price.Value : 0;
		}
		// Unit price times count, e.g. 25 × 4 shows "100".
		lab_price.text = (price * count).ToString();
	}

	private void OnConfirm(GameObject go)
	{
		SellCount = numberAdjust.CurrentValue;
		// SellCount is stored even when it is below 1, but nothing is sent then.
		if (SellCount < 1)
			return;
		// The box is hidden before the request goes out.
		ShowIn(false);
		if (shopVO != null)
		{
			if (OnBuyClick != null)
				OnBuyClick(SellCount);
			return;
		}
		if (sellData == null)
			return;
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		if (sellFrom == 2)
		{
			// From the global inventory, cards sell by id and level; other items sell by subtype.
			if (sellData.card != null)
				itemProxy.SellGlobalInventoryItem(ItemType.IT_FELLOW, sellData.card.id, SellCount, sellData.card.level);
			else
				itemProxy.SellGlobalInventoryItem(ItemType.IT_ITEM, sellData.extra.subtype, SellCount);
		}
		else
		{
			itemProxy.SellItem(sellData.extra.subtype, SellCount);
		}
	}
}
