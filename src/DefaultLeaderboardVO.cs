/**
 * LeaderboardService.getdefaultleaderboard: the leaderboard shown when the leaderboard module
 * opens; it reads like any sorted leaderboard (GuildWarLeaderboard.SetDefaultContent shows it with SetList).
 */
public class DefaultLeaderboardVO : LeaderboardUserVO
{
}
