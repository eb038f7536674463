/**
 * Answer of ItemService.getItems / getItemConfig (and of a VIP pack purchase): the items with their shop
 * entries, and the exchange lists of the other shops.
 */
public class ItemsVO : BaseVO
{
	/** the item shop (shop 0) */
	public ItemVO[] items;
	/** shop 1 */
	public ExchangeItemVO[] exchangeItems;
	/** shop 2 */
	public ExchangeItemVO[] guildItems;
	/** shop 4 */
	public ExchangeItemVO[] slotMachineItems;
	/** shop 5 */
	public ExchangeItemVO[] duelShop;

	/**
	 * Lists the server left out become empty, so the shops can walk them.
	 */
	public void FixData()
	{
		if (items == null)
		{
			items = new ItemVO[0];
		}
		if (exchangeItems == null)
		{
			exchangeItems = new ExchangeItemVO[0];
		}
		if (guildItems == null)
		{
			guildItems = new ExchangeItemVO[0];
		}
		if (slotMachineItems == null)
		{
			slotMachineItems = new ExchangeItemVO[0];
		}
		if (duelShop == null)
		{
			duelShop = new ExchangeItemVO[0];
		}
	}

	/**
	 * Every item of the answer.
	 */
	public ItemVO[] GetAllItemList()
	{
		return items == null ? new ItemVO[0] : items;
	}
}
