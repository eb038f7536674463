/**
 * The answer of a castle siege battle (an encounter on the road, or against a castle's NPC or garrison).
 */
public class CastleSiegeEncounterBattleVO : PVPResultVO
{
	public BattleInfoVO battle;
	/** true when the player won */
	public bool combatSucc;
	/** CastleBaseVO.StatusCode */
	public int baseStatus;
}
