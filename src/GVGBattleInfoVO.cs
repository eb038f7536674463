/**
 * Answer of GVGService.battle / battleBuild: the battle, its result for the guilds and the attacked building.
 */
public class GVGBattleInfoVO : BaseVO
{
	public BattleInfoVO battle;
	public GVGAttackResultVO attackResult;
	public GvGBuildingDetail buildInfo;
	/** true: the battle ground's battle is over */
	public bool finalResult;
	/** the player's action points left after the battle */
	public int curActionPoint;
}

/**
 * The result of one attack: both sides' leader card, name, party rank and class, the damage, the guild
 * scores (player's guild first) and the class experience won.
 */
public class GVGAttackResultVO
{
	public bool win;
	/** the attacked building's kind (GDS_GvGBuildingType) */
	public int type;

	public bool ownDead;
	public int ownCardID;
	public string ownName;
	public string ownDeckRank;
	public int ownClass;

	public bool enemyDead;
	public int enemyCardID;
	public string enemyName;
	public string enemyDeckRank;
	public int enemyClass;

	public string damageDealt;
	public string damageReceive;
	public string lastHit;
	public int[] GuildScore;

	public int addExp;
	public int oldLevel;
	public int oldLevelExp;
}
