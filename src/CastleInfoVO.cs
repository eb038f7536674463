/**
 * One castle of the castle siege event as the player sees it (CastleService.enter, and the answers of
 * declaring war, claiming, garrisoning and upgrading); also the items of CastleBaseStatusVO.
 */
public class CastleInfoVO : CastleBaseVO
{
	public int castleId;
	/** CastleStatus */
	public int status;
	public int nextStatusLeftSecs;
	/** seconds until the event ends */
	public int eventLeftSecs;
	/** faction holding the castle */
	public int ownClan;
	/** guild holding the castle, 0 for none */
	public int ownGuild;
	public OtherGuildInfo guildData;
	/** true when the castle belongs to the player's side */
	public bool friendly;
	public int curCombatLevel;
	/** the castle the player garrisons, 0 for none */
	public int garrisonCastleId;
	public CastleDefenseVO defenseVo;

	public bool isClaimed;
	public bool canClaim;
	public CastleClaimItemVO[] claimItems;

	/**
	 * The castle's defense: its items (wall, gate, troop, by CastleDefenseItemView.DefenseItemType - 1)
	 * and the troops garrisoned in it.
	 */
	public class CastleDefenseVO
	{
		public CastleDefenseItemVO[] itemVO;
		public int garrisonTroopNum;
	}
}

/**
 * One defense item of a castle: its level, HP, attack, recovery and the cost of the next level.
 */
public class CastleDefenseItemVO
{
	public int curLevel;
	public bool isMaxLevel;
	public int curHP;
	public int curLevelHp;
	public int curLevelAttack;
	public int curLevelHPRecover;
	public int curLevelHPRecoverSecs;
	public int nextLevelHp;
	public int nextLevelAttack;
	public int nextLevelHPRecover;
	public int nextLevelHPRecoverSecs;
	public int curProgressValue;
	public int maxProgressValue;
	public int costGold;
	public int costStone;
	public int costWood;
}

/**
 * A guild's claim on a castle and its votes.
 */
public class CastleClaimItemVO
{
	public string guildName;
	public int vote;
}
