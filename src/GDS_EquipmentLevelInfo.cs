/**
 * One level of an equipment kind: the bonuses it gives, what upgrading it to the next level
 * needs and the shards that resolving it gives back.
 */
public class GDS_EquipmentLevelInfo
{
	public int level;
	/** atk / hp bonus in percent */
	public float percentAtk;
	public float percentHp;
	public int atk;
	public int hp;
	public int proc;
	public int def;
	public int suppress;
	public int resist;
	/** common and rare material the upgrade needs */
	public int shardRequire;
	public int gemRequire;
	/** shards that resolving it gives */
	public int shardGet;
}

/**
 * All levels of an equipment kind (GDSVO.EquipmentLevelsInfo, keyed by subtype); levelInfo[0] is level 1.
 */
public class GDS_EquipmentLevelsInfo
{
	public GDS_EquipmentLevelInfo[] levelInfo;
}

/**
 * An equipment kind (GDSVO.EquipmentGeneralInfo, keyed by subtype).
 */
public class GDS_EquipmentGeneralInfo
{
	/** the set it belongs to */
	public int set;
	public int star;
}

/**
 * Scale of the resist gained when sacrificing equipment (GDSVO.equipSacrifyScale).
 */
public class GDS_EquipSacrifyScale
{
	public float num1;
}
