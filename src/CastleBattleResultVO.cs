/**
 * Result of a castle siege battle shown by CastleBattleResultView.
 */
public class CastleBattleResultVO
{
	/** true when the player fought on the defending side */
	public bool friendly;
	public bool success;
	public int castleId;
	public int ownClan;
	public string wallTime;
	public string guardsTime;
	public string lordProgress;
	public CastleBattleTopPlayerVO[] topPlayerInfo;
	public int rank;
	public int attackers;
	public int defenders;
	public string combatTime;
	/** remaining percent (0..100) of the wall, the guards and the lord */
	public int wallStatus;
	public int guardsStatus;
	public int lordStatus;
	public DeckItemVO[] card;
	public RewardBaseVO[] extra;
}

/** One of the top players of a castle battle. */
public class CastleBattleTopPlayerVO
{
	public DeckItemVO cardData;
	public int pvp;
	public int ownClan;
}
