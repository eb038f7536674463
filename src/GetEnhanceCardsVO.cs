/**
 * The answer to CardService.getCardsEnhance: the player's cards, the gids of the party's cards,
 * and the auto enhance settings.
 */
public class GetEnhanceCardsVO : BaseVO
{
	public DeckItemVO[] cards;
	public int[] deck;
	public int autoEnhanceRate;
	/** 1: auto enhance is off */
	public int disableAutoEnhace;
}
