/**
 * One duel match: who challenges whom, when it starts, and the player's own bet on it.
 */
public class PlayerBattleSigleMatchInfoVo
{
	public int matchId;
	public PlayerBattleSiglePlayerInfoVo challenger;
	public PlayerBattleSiglePlayerInfoVo beChallenger;
	/** the player's bet, null when he did not bet */
	public PlayerBattleBatVo mineBatInfo;
	/** seconds until the match is fought */
	public int countDown;
}
