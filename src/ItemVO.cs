/// <summary>
/// An item: its configuration and shop entry (price, discount) and how many the player owns.
/// </summary>
public class ItemVO : ShopVO
{
	public int itemId;
	public int itemCount;
	public string itemName;
	public string itemDesc;
	/** the item's OTA image name, if it has its own */
	public string imageName;
	/** what the item fills, e.g. "AP" or "BP" */
	public string itemType;
	/** not 0 for the guild's items */
	public int guild;

	/** price in the item shop, a cost string such as "gems:100" (see ItemCost) */
	public string normalCost;
	/** amount taken off the price while the discount lasts */
	public int discount;
	/** server time (seconds) the discount ends at */
	public long discountEnd;
	/** how many come with one purchase */
	public int buyContent;

	/** sell price in the inventory, none when it cannot be sold */
	public int? price;
	/** how many fit in one inventory slot, 0 for the owned count */
	public int stack;
	/** how many can be used at once from the inventory, 0 when it cannot be used there */
	public int inventoryUse;

	public override void FixData()
	{
		itemCost = ItemCost.Parse(normalCost);
	}

	public override int GetItemId()
	{
		return itemId;
	}

	public bool AtDiscount()
	{
		return discount > 0 && GetDiscountDown() > 0;
	}

	/// <summary>
	/// Seconds left of the discount.
	/// </summary>
	public int GetDiscountDown()
	{
		long left = discountEnd - ApplicationProxy.GameTime;
		return left > 0 ? (int)left : 0;
	}

	public override int GetPriceSale()
	{
		int normal = GetPriceNormal();
		return AtDiscount() ? System.Math.Max(0, normal - discount) : normal;
	}

	/// <summary>
	/// The resource this item is paid with, as PlayerInfoProxy.GetResourceByName names it.
	/// </summary>
	public string GetCostType()
	{
		if (itemCost == null)
		{
			FixData();
		}
		return itemCost == null ? string.Empty : itemCost.GetResourceName();
	}
}
