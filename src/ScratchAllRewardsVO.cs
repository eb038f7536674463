/**
 * Answer of ScratchCardsService.scratchAll: the cells after scratching them all and what they dropped.
 */
public class ScratchAllRewardsVO : BaseVO
{
	/** one value per cell: 0 covered, 1 scratched */
	public int[] mapInfo;
	public DropVO drop;
}
