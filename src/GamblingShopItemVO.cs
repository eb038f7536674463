/**
 * One lot of the pirate boat shop: its id (for PirateboatService.buy), its price and whether it was bought.
 */
public class GamblingShopItemVO
{
	public int id;
	public int price;
	public string costType;
	public int bought;
}
