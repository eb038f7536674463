/**
 * The rewards of one random arena level: reached with `win` wins.
 */
public class RA_RewardsVO
{
	/** the level, shown as the sprite "level_<level>" */
	public int level;
	public int win;
	public RewardBaseVO[] rewards;
}

/**
 * Answer of RandomArenaService.getrewards: the rewards of every level.
 */
public class RA_TounarmentRewardsVO : BaseVO
{
	public RA_RewardsVO[] rewards;
}
