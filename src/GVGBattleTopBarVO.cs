/**
 * Content of the GvG battle top bar (GVGBattleTopBar.SetContent).
 */
public class GVGBattleTopBarVO
{
	public int classId;
	/** seconds left in the battle */
	public int remainTime;
	public float curLp;
	public float maxLp;
	public float curActionPoint;
	public float maxActionPoint;
	public int[] guildLevel;
	public string[] guildName;
	public int[] guildScore;
	public int curBloodBottleNum;
	public int maxBloodBottleNum;
	public int recoverBloodBottleSpeed;
	public int recoverBloodBottle;
}
