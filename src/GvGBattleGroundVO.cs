/**
 * Answer of GuildBaseService.getWarGuildBaseInfo: the guild-vs-guild battle ground. The arrays hold the
 * player's guild first and the rival guild second.
 */
public class GvGBattleGroundVO : BaseVO
{
	/** seconds between two refreshes of the battle ground */
	public float RefreshInterval;
	/** the player's slot on the battle ground */
	public int playerIndex;
	public int ClassId;
	/** seconds left in the battle */
	public float TimeLeft;
	public float CurLP;
	public float MaxLP;
	public float CurActionPoint;
	public float MaxActionPoint;
	public int CurBloodBottleNum;
	public int MaxBloodBottleNum;
	public int RecoverBloodBottleSpeed;
	public int RecoverBloodBottle;
	/** life points above which no health pack can be used */
	public int heathPackLimit;
	public bool IsReportReady;

	public GvGBattleGroundBattleBuildingsInfo[] GuildsBuildings;
	public int[] GuildsLV;
	public string[] GuildsName;
	public int[] GuildsScore;
	public CrestSetting[] crest;
}

/** One guild's buildings on the battle ground and the grid they stand on. */
public class GvGBattleGroundBattleBuildingsInfo
{
	public GvGBuildingData[] Buildings;
	public int RowNum;
	public int ColNum;
}
