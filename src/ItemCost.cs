/// <summary>
/// What a shop entry costs: a currency (gold, gems, fp, feat...), an item, a card or casino chips.
/// </summary>
public enum ItemCostType
{
	Normal,
	Item,
	Card,
	Jeton,
}

/// <summary>
/// The price of a shop entry, read from the server's cost string:
/// "{currency}:{count}" (e.g. "gems:100"), "item:{itemId}:{count}", "card:{cardId}:{count}" or "jeton:{count}".
/// </summary>
public class ItemCost
{
	const string TAG_ITEM = "item";
	const string TAG_CARD = "card";
	const string TAG_JETON = "jeton";
	const string TAG_GEMS = "gems";

	public ItemCostType type;
	/** currency name for Normal costs (also the icon suffix "common_icon_" + costTag) */
	public string costTag;
	/** the item or card id for Item and Card costs */
	public int costId;
	public int costCount;

	/// <summary>
	/// Reads a cost string; null when it is empty.
	/// </summary>
	public static ItemCost Parse(string cost)
	{
		if (string.IsNullOrEmpty(cost))
		{
			return null;
		}

		string[] parts = cost.Split(':');
		ItemCost result = new ItemCost();
		result.costTag = parts[0].Trim().ToLower();
		switch (result.costTag)
		{
			case TAG_ITEM:
				result.type = ItemCostType.Item;
				break;
			case TAG_CARD:
				result.type = ItemCostType.Card;
				break;
			case TAG_JETON:
				result.type = ItemCostType.Jeton;
				break;
			default:
				result.type = ItemCostType.Normal;
				break;
		}

		if ((result.type == ItemCostType.Item || result.type == ItemCostType.Card) && parts.Length > 2)
		{
			int.TryParse(parts[1], out result.costId);
		}
		if (parts.Length > 1)
		{
			int.TryParse(parts[parts.Length - 1], out result.costCount);
		}
		return result;
	}

	/// <summary>
	/// Paid with gems, which the player tops up through payments.
	/// </summary>
	public bool IsCostTagPayment()
	{
		return type == ItemCostType.Normal && costTag == TAG_GEMS;
	}

	/// <summary>
	/// The resource name PlayerInfoProxy.GetResourceByName understands: the currency, or "item:{id}".
	/// </summary>
	public string GetResourceName()
	{
		return type == ItemCostType.Item ? TAG_ITEM + ":" + costId : costTag;
	}
}
