using System.Collections.Generic;

/**
 * Answer of LeaderboardService.getleaderboard: one sorted leaderboard (Type / 10000 is its kind), its
 * top players, the player's own row, and the name key and icon of the value it sorts by.
 */
public class LeaderboardUserVO : BaseVO
{
	public int Type;
	public string SortNameKey;
	public string SortIconName;
	public List<LeaderboardUserInfo> TopList;
	public LeaderboardUserInfo Myself;
	/** 0: the player hides his name on the leaderboard */
	public int ShowMyDetails;
}

/** One row of a leaderboard. */
public class LeaderboardUserInfo
{
	public int uid;
	public string name;
	public int rank;
	public string score;
}
