using System.Collections.Generic;

/**
 * The answer to the pirate boat shop (PirateboatService.getPirateInfo / refreshPirateInfo / buy):
 * the shop's stock (items), and the cards a purchase gave (results), shown as new cards.
 */
public class GamblingShopVO : BaseVO
{
	public GamblingShopItemVO[] items;
	public DeckItemVO[] results;

	/**
	 * Drops the empty entries of results, so that only cards are shown as new.
	 */
	public void FixData()
	{
		if (results == null)
		{
			return;
		}
		List<DeckItemVO> cards = new List<DeckItemVO>();
		foreach (DeckItemVO card in results)
		{
			if (card != null)
			{
				cards.Add(card);
			}
		}
		results = cards.ToArray();
	}
}
