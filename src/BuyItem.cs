/** Body of "buy_item": the shop entry and how many to buy (handled by ShopMediator). */
public class BuyItem
{
	public ShopVO shopVo;
	public int buyCount;

	public BuyItem(ShopVO shopVo, int buyCount)
	{
		this.shopVo = shopVo;
		this.buyCount = buyCount;
	}
}
