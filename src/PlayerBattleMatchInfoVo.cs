/**
 * Answer of DuelService.notStartGame / completeGame / myWarReport: the duel matches, shown by the player battle view.
 */
public class PlayerBattleMatchInfoVo : BaseVO
{
	public PlayerBattleSigleMatchInfoVo[] games;
}
