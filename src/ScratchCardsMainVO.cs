/**
 * Answer of ScratchCardsService.getInfo / refresh: the card being scratched and the state of its cells.
 */
public class ScratchCardsMainVO : BaseVO
{
	/** the card under the cells */
	public int cardId;
	/** one value per cell: 0 covered, 1 scratched */
	public int[] map;
	/** cells per row */
	public int width;
	/** cards left to scratch */
	public int leftCards;
	/** id of the item a scratch costs */
	public int cost;
	/** seconds until the event ends */
	public int endCountDown;
	/** seconds until the event is hidden */
	public int hideCountDown;

	/** true when no card is left to scratch */
	public bool IsAllFinished()
	{
		return leftCards <= 0;
	}
}
