/**
 * A challenge the player received: the challenger and the seconds left to answer it.
 */
public class PlayerBattleSigleChallengeInfoVo
{
	public PlayerBattleSiglePlayerInfoVo challenger;
	public int countDown;
}
