/**
 * Answer of a ranking list with its rewards (duel, snowball fight, random arena): the ranks, the player's rank
 * and the rewards per rank.
 */
public class RankeRewardVo : BaseVO
{
	public RankItemInof[] rankInfo;
	/** the player's own rank, first entry */
	public RankItemInof[] userrank;
	public ArenaRewardVO[] rewardsInfo;
	/** seconds until the ranking ends */
	public int timeCountDown;
}

/**
 * One line of a ranking.
 */
public class RankItemInof
{
	public int userId;
	public string playerName;
	/** the points the rank was reached with */
	public int rankCount;
	public int rank;
}
