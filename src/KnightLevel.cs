/**
 * Grade of a player in the player battle (duel): PlayerBattleSiglePlayerInfoVo.knightLevel.
 */
public enum KnightLevel
{
	Gold = 1,
	Silver = 2,
	Broze = 3,
}
