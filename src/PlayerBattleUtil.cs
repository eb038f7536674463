/**
 * Helpers of the player battle (duel) views.
 */
public static class PlayerBattleUtil
{
	public static KnightLevel GetKnightLevel(PlayerBattleSiglePlayerInfoVo player)
	{
		return player == null ? KnightLevel.Broze : (KnightLevel)player.knightLevel;
	}

	/** the player with this uid fights in the match */
	public static bool HasTargetPlayerInMatch(PlayerBattleSigleMatchInfoVo match, int uid)
	{
		if (match == null)
		{
			return false;
		}
		return (match.challenger != null && match.challenger.uid == uid)
			|| (match.beChallenger != null && match.beChallenger.uid == uid);
	}
}
