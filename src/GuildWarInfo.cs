/**
 * The guild war the guild is in: its phase (status, see the STATUS_ constants), when the battle
 * field opens and the war starts and ends (unix seconds), its cost, and whether the player has entered.
 */
public class GuildWarInfo
{
	public const int STATUS_NOT_START = 0;
	/** the battle field is there, the war has not started */
	public const int STATUS_CREATED = 1;
	public const int STATUS_START = 2;
	public const int STATUS_WAR = 3;

	public int status;
	public long battleFieldStartTime;
	public long warStartTime;
	public long warEndTime;
	/** BP one entry costs */
	public int mpCost;
	public bool entered;
}

/**
 * How a guild war ended (GuildWarResultVO.status): 0 still going, 1 won, 2 lost.
 */
public static class GuildWarEndInfo
{
	public const int STATUS_LOSE = 2;
}
