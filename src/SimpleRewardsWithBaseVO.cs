/**
 * A server answer that only carries the rewards given (e.g. RandomArenaService.quit).
 */
public class SimpleRewardsWithBaseVO : BaseVO
{
	public RewardBaseVO[] rewards;
}
