/**
 * Rewards shown by GVGBattleResultViewNew after a won guild-war battle.
 */
public class NewGVGRewardVO
{
	public int battleReward;
	public int buildingReward;
	/** 1 when it was the last battle of the war */
	public int isFinal;
}
