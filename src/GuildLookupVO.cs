/**
 * The answer to GuildService.lookupGuild and the guild leaderboards: a page of guilds (nextPage 1
 * is the first page), the player's guild and its rank. The guild war leaderboard reads it as a
 * GuildWarLeaderboardVO.
 */
public class GuildLookupVO : GuildWarLeaderboardVO
{
	/** 0: the player has left the guild */
	public int status;
	/** the name prefix searched for */
	public string prefix;
	public int nextPage;
	/** the player's guild's rank, 0 or less for none */
	public int myGuildRank;
}

/**
 * A guild war leaderboard: the guilds with their wins and losses, the player's guild, the season,
 * the league and the progress of the preseason.
 */
public class GuildWarLeaderboardVO : BaseVO
{
	public GuildWarLeaderboardItem[] guilds;
	public GuildWarLeaderboardItem guildInfo;
	public GvGSeasonStatusVO gvgSeasonStatus;
	/** the league, 0 in the preseason */
	public int league;
	/** preseason matches played and needed */
	public int match;
	public int matchMax;
	/** seconds left of the season */
	public int remainTime;
}

/**
 * A guild in a guild war leaderboard.
 */
public class GuildWarLeaderboardItem : GuildItem
{
	public int victory;
	public int defeat;
}

/**
 * The guild-vs-guild season: its kind and whether the guild takes part.
 */
public class GvGSeasonStatusVO
{
	public NewGvGProxy.GVG_SEASON_TYPE gvgSeasonType;
	public bool accessGVG;
}
