/// <summary>
/// The server's note of a purchase that has a limit (UserItemsVO.buyItem).
/// </summary>
public class ShopItemBuyVo
{
	/** "{shopIndex}_{id}": the shop and the item (or exchange) id bought */
	public string itemId;
	/** how many the player has bought so far */
	public int bought;
	/** how many the player may buy, 0 for no limit */
	public int purchaselimit;
}
