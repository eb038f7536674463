/**
 * Answer of PrayService.getCards: the cards one may pray for.
 */
public class PrayCardsVo : BaseVO
{
	public PrayCardItemVo[] prayCards;
}

/**
 * A card one may pray for and the candles it needs.
 */
public class PrayCardItemVo
{
	public int cardId;
	public int candleMax;
}
