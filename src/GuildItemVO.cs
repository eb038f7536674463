/**
 * A guild shop entry bought by its item id (ShopMediator, GuildShopItem) instead of an exchange id.
 */
public class GuildItemVO : ExchangeItemVO
{
	public int itemId;

	public override int GetItemId()
	{
		return itemId;
	}
}
