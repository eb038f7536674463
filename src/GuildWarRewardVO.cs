/**
 * Answer of GuildService.getguildwarreward: the guild's league (id) and the rewards of every league.
 */
public class GuildWarRewardVO : BaseVO
{
	/** the guild's current league */
	public int id;
	public GuildWarRewardSeasonVO[] rewards;
}

/**
 * The season rewards of one league (id).
 */
public class GuildWarRewardSeasonVO : ArenaRewardVO
{
	public int id;
}
