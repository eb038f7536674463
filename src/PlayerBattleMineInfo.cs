/**
 * Answer of DuelService.myGame / myBetting / myWarReport: the player's own matches, bets or reports.
 */
public class PlayerBattleMineInfo : BaseVO
{
	/** the player's duel info, when sent */
	public PlayerBattleSiglePlayerInfoVo userinfo;
	public PlayerBattleSigleMatchInfoVo[] games;
	/** challenges the player received */
	public PlayerBattleSigleChallengeInfoVo[] challenges;
}
