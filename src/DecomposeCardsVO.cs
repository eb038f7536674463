/**
 * CardDecompositionService.getUserCard: the cards that can be decomposed or extracted, and the
 * remaining cooldowns (seconds; CardDecomposeView turns them into local times on arrival).
 */
public class DecomposeCardsVO : BaseVO
{
	public DeckItemVO[] cards;
	/** decompose cooldown */
	public int countdown;
	/** extraction cooldown */
	public int extractCountDown;
	public DecomposeTimes sacrifice;
}

/**
 * CardDecompositionService.sacrifice / extraction: the new cooldown (seconds) and, after a
 * decompose, the decompose chances left.
 */
public class DecomposeCardResultVO : BaseVO
{
	public int countdown;
	public DecomposeTimes sacrifice;
}

/**
 * Decompose chances left, and the seconds until they refill once used up.
 */
public class DecomposeTimes
{
	public int leftTimes;
	public int refreshCountDown;
}
