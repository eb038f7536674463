/**
 * One player of the player battle (duel).
 */
public class PlayerBattleSiglePlayerInfoVo
{
	/// <summary>
	/// Identifies the player.
	/// </summary>
	public int uid;
	public string name;
	/** card id of the player's avatar card */
	public string avatar;
	/** KnightLevel */
	public int knightLevel;
	/** gems and gold bet on this player */
	public int gem;
	public int gold;
}
