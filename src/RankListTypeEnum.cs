/// <summary>
/// Which rankings an event's leaderboard holds (ArenaRankingListVO.eventType, as the server sends it).
/// </summary>
public enum RankListTypeEnum
{
	All = 0,
	Solo = 1,
	Guild = 2,
}
