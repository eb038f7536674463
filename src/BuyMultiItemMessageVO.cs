using System;

/**
 * Asks the buy-multiple-items dialog ("show_buy_multi_item") to sell an item: how many at first and
 * at most / least (0 for the dialog's own limits), the message shown, the notification sent when
 * bought, and an own buy action (buyEvent, given the count) in place of the shop purchase.
 */
public class BuyMultiItemMessageVO
{
	public int itemId;
	public int defaultBuyCount;
	public int maxBuyCount;
	public int minBuyCount;
	public string showMessage;
	public string onBuyCallbackNotify;
	public Action<int> buyEvent;
	public Action BuySuccessEvent;

	public BuyMultiItemMessageVO(int itemId, int defaultBuyCount = 1, string onBuyCallbackNotify = "buy_item_ok")
	{
		this.itemId = itemId;
		this.defaultBuyCount = defaultBuyCount;
		this.onBuyCallbackNotify = onBuyCallbackNotify;
	}
}
