/**
 * Answer of DuelService.getUserRanking: whether the player may challenge the rival, with the player's duel info.
 */
public class PlayerBattleChallengeCheck : BaseVO
{
	/** true when the challenge is allowed */
	public bool Predicate;
	public PlayerBattleSiglePlayerInfoVo userinfo;
}
