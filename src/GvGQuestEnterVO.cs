/**
 * Answer of GVGService.enterBuilding: the stronghold's quest, the player's materials and feats.
 */
public class GvGQuestEnterVO : BaseVO
{
	/** not SUCCESS when the city event has ended or is hidden */
	public ELogicCode logicCode;
	public int buildId;
	/** steps of the quest */
	public int totalStep;
	public int material;
	public int fullMaterials;
	/** materials one step costs */
	public int costMaterial;
	public int curMaterialsBuyCount;
	public int maxMaterialsBuyCount;
	public int gotFeat;
}

/**
 * Answer of GVGService.move: one step in a stronghold's quest.
 */
public class GvGQuestMoveVO : BaseVO
{
	public UserGuildInfoVO userGuildInfo;
	/** the boss that appeared, -1: none */
	public int bIndex;
	/** 1: the last step */
	public int isFinal;
	public int buildReward;
	/** feats dropped by the step */
	public int dropFeat;

	public class UserGuildInfoVO
	{
		public int gvgMaterials;
		public int gvgGotFeat;
		/** the step reached, -1: none */
		public int gvgStepInfo;
	}
}
