/**
 * Answer of DuelService.duelList / getUserHonor: the player's duel info.
 */
public class PlayerBattlePlayerInfoVo : BaseVO
{
	public PlayerBattleSiglePlayerInfoVo userinfo;
	/** the players of the knight list */
	public PlayerBattleSiglePlayerInfoVo[] knights;
}
