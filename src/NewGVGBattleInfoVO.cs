/**
 * Answer of a new-GvG quest battle: the battle to play, the feats it gave and whether it ended the stage.
 */
public class NewGVGBattleInfoVO : BaseVO
{
	public BattleInfoVO battle;
	/** feats for the battle */
	public int battleReward;
	/** feats for the building */
	public int buildingReward;
	/** 1 when the battle ended the stage */
	public int isFinal;
}
