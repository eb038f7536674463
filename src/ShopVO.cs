/// <summary>
/// 商品基类: an entry of a shop (item, exchange item, guild item), as the server sends it.
/// FixData() must set itemCost.
/// </summary>
public abstract class ShopVO
{
	/** 0: item shop, 1: exchange shop, 2: guild shop, 4: slot machine, 5: duel shop (set by ItemProxy) */
	public int shopIndex;
	/** shown in the normal shop when not 0 */
	public int tag;
	/** how many a player may buy, 0 for no limit */
	public int purchaselimit;
	/** how many the player has bought */
	public int bought;

	public ItemCost itemCost;

	/// <summary>
	/// 修复数据: works out the derived fields (itemCost) from the server's data.
	/// </summary>
	public abstract void FixData();

	/// <summary>
	/// The id the shop buys this entry by (item id or exchange id).
	/// </summary>
	public abstract int GetItemId();

	public virtual int GetPriceNormal()
	{
		if (itemCost == null)
		{
			FixData();
		}
		return itemCost == null ? 0 : itemCost.costCount;
	}

	public virtual int GetPriceSale()
	{
		return GetPriceNormal();
	}
}
