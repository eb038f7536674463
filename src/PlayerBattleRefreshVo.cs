/**
 * Answer of a duel bet, challenge or fight: the changed entries the player battle view refreshes.
 */
public class PlayerBattleRefreshVo : BaseVO
{
	/** the changed entry, by the tab it belongs to */
	public PlayerBattleSigleMatchInfoVo match;
	public PlayerBattleSiglePlayerInfoVo player;
	public PlayerBattleSigleChallengeInfoVo challenge;
}
