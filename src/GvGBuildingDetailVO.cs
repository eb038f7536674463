/**
 * Answer of GuildBaseService.getBuildInfo / getWarBuildInfo / playerIntoBuild: one building of the guild base
 * or of the battle ground, with the players in its slots.
 */
public class GvGBuildingDetailVO : BaseVO
{
	public GvGBuildingDetail buildInfo;
}

/**
 * A building with its life points, its attack / defend slots and the health packs of the battle ground.
 */
public class GvGBuildingDetail : GvGBuildingData
{
	public int lp;
	public int maxLp;
	/** 0: a building of the player's guild, else of the rival guild */
	public int status;
	/** players alive in the slots */
	public int attackSlotNum;
	public int defendSlotNum;
	public GvGPlayerInfoVO[] attackSlot;
	public GvGPlayerInfoVO[] defendSlot;
	public GvGHealthPack healthPack;

	/** client side: where the building is shown (set by the proxies) */
	public GvGBuildingDetailState state;
}

/** Where a building's details are shown. */
public enum GvGBuildingDetailState
{
	Normal,
	BATTLE,
	BattleSelf,
	BattleOpponent,
	/** the battleground's own building (GvGBuildingInfo's name for BattleSelf) */
	CombatFriend = BattleSelf,
	/** the battleground's enemy building (GvGBuildingInfo's name for BattleOpponent) */
	CombatEnemy = BattleOpponent,
	BATTLE_END_CONQUERED,
	BATTLE_END_ATTACK_FAIL,
}

/** A player in a building slot. */
public class GvGPlayerInfoVO
{
	public int uid;
	public int lifePoint;
}

/** The player's health packs: how many, the most, and the seconds to the next one. */
public class GvGHealthPack
{
	public int healthPackNum;
	public int healthPackMaxNum;
	/** seconds between two new packs */
	public int healthPackTimeInterval;
	/** seconds since the last pack came */
	public int timeBucket;
}

/**
 * Answer of GVGService.useHealthPack: the health packs left.
 */
public class GvGUseHealthPackVO : BaseVO
{
	public GvGHealthPack healthPack;
}
