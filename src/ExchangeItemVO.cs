/**
 * An entry of the exchange shops (exchange, guild, slot machine and duel shop): what it gives
 * (reward; ItemProxy.UpdateExchangeItems also sets item, card or equip from it) and what it costs
 * (cost, a cost string read by ItemCost.Parse).
 */
public class ExchangeItemVO : ShopVO
{
	/** the id the shop buys it by (ItemService.buyItem's exchangeId) */
	public int exchangeId;
	public string cost;
	public QuestRewardNewVO reward;

	public ItemVO item;
	public DeckItemVO card;
	public EquipmentData equip;

	/** how much of the cost's currency the player owns (set by ExchangeShopItem) */
	public int CurrencyAmount;

	public override void FixData()
	{
		itemCost = ItemCost.Parse(cost);
	}

	public override int GetItemId()
	{
		return exchangeId;
	}

	/**
	 * The reward as a reward type, id and count (type 2: a card by its card id).
	 */
	public SimpleShopItemVO GetSimpleShopVO()
	{
		SimpleShopItemVO vo = new SimpleShopItemVO();
		vo.itemId = -1;
		if (reward == null)
		{
			return vo;
		}
		vo.itemCount = reward.count;
		if (reward.card != null)
		{
			vo.itemType = 2;
			vo.itemId = reward.card.id;
		}
		else if (reward.extra != null)
		{
			vo.itemType = reward.extra.type;
			vo.itemId = reward.extra.subtype;
		}
		else if (reward.equip != null)
		{
			vo.itemType = reward.equip.type;
			vo.itemId = reward.equip.subtype;
		}
		return vo;
	}
}

/**
 * A shop reward as CommonReward.SetContentCustomly takes it; itemId -1 for none.
 */
public class SimpleShopItemVO
{
	public int itemType;
	public int itemId;
	public int itemCount;
}
