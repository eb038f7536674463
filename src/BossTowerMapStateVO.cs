/**
 * The player's boss tower state the server sends with each tower answer: endurance, treasures and bosses
 * of the floor, tokens.
 */
public class BossTowerMapStateVO
{
	public int enduranceNum;
	public int enduranceNumMax;
	public int enduranceRecoverySpeed;
	/** seconds until the next endurance point */
	public int enduranceRecoveryLeftTime;
	public int treasureNum;
	public int treasureNumMax;
	public int bossNum;
	public int bossNumMax;
	public int tokenNum;
}

/**
 * The state of one cell of a boss tower floor (BossTowerMapConfig.INTERACTED_STATE once used).
 */
public class BossTowerMapIndexState
{
	public int index;
	public int state;
}

/**
 * What the player met at the cell it interacted with.
 */
public enum BossTowerMapInteractType
{
	boss,
	robot,
	chest,
	exit
}
