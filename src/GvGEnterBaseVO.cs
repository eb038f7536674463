/**
 * Answer of GuildBaseService.getGuildBaseInfo: the guild base's top bar (guild, wins, losses and the time
 * until the guild war).
 */
public class GvGEnterBaseVO : BaseVO
{
	public GuildInfo guildInfo;
	/// <summary>
	/// Wins and losses for the top bar. isWarStart is true once the war has begun.
	/// </summary>
	public int victoryNum;
	public int failNum;
	/** seconds until the war starts */
	public int leftTimeSec;
	public bool isWarStart;
	/** the player's rank in the guild: 1 is the leader, who manages the buildings */
	public int identity;
	/** the base's buildings and where they stand */
	public GvGBuildingData[] buildings;
}
