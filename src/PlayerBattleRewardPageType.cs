/** Toggle pages of the PlayerBattleRewardView, in toggle order; also the index into its RankRewardConfig texts. */
public enum PlayerBattleRewardPageType
{
	Honor = 0,
	Wealth = 1,
	Betting = 2,
	Wise = 3,
}

/** What the PlayerBattleRewardView shows for the page: the ranking or the rewards. */
public enum PlayerBattleRewardContentType
{
	None = 0,
	Rank = 1,
	Reward = 2,
}
