/**
 * The answer to LeaderboardService.setshowmydetails (GeneralLeaderboardProxy.SetShowMyDetails):
 * whether the player's details are now shown on the leaderboard (1) or not (0).
 */
public class SetShowMyDetailsVO : BaseVO
{
	public int canShowNow;
}
