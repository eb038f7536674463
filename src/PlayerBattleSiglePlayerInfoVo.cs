/**
 * One player of the player battle (duel).
 */
public class PlayerBattleSiglePlayerInfoVo
{
	public int uid;
}
