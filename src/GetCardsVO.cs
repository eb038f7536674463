/**
 * The player's cards and party, as the card services answer (card list, party gids, saved parties).
 */
public class GetCardsVO : BaseVO
{
	public DeckItemVO[] cards;
	/** gids of the cards in the party */
	public int[] deck;
	/** unlocked party squads (1: unlocked), one per squad */
	public int[] unlocked;
	public DeckProfileVO profileObj;
}
