/**
 * Answer of a PvE battle (boss, dragon nest, boss tower): the battle to play and what the player got.
 */
public class PVEInfoVO : BaseVO
{
	public BattleInfoVO battle;
	public RewardsVO rewards;
	/** where the battle was started from (set by the client) */
	public string source;
	/** true when the battle completed a city */
	public bool cityCompleting;
	/** true when the battle has the click (dots) game */
	public bool showClick;
	/** true for the first battle: show the tip before playing */
	public bool showTip;
	/** true when the skill description is shown before playing */
	public bool showSkillDesc;
	/** the result of the click game (set by the client) */
	public SubmitPointsRetVO submitPointsRet;
	/** set in boss tower battles */
	public BossTowerMapBattleVO bossTowerMapInfo;

	public class RewardsVO
	{
		public int expFrom;
		public int expTo;
		public int gold;
		/** friend points */
		public int fp;
		public DropVO drop;
		/** the city event score the battle gave, null when none */
		public ExtraCityEventVO extraCityEvent;
	}

	public class ExtraCityEventVO
	{
		/** the city event's score item */
		public int id;
		public int count;
		public int score;
		/** the grade reward reached, null when none */
		public QuestRewardNewVO rewards;
	}
}
