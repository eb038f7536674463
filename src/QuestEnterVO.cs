/**
 * Answer of QuestService.enter / CityEventService.enter / WorldBossService.enter: the quest entered.
 */
public class QuestEnterVO : BaseVO
{
	/** not OK when the city event has ended or is hidden */
	public ELogicCode logicCode;
	public QuestType questType;
	/** the quest's id, e.g. "0_1_2" */
	public string id;
	/** progress in percent, -1 when not shown */
	public int progress;
	/** the number of cards the quest can drop */
	public int totalReward;
	/** ids of the cards found */
	public string[] card;
	/** the city event or world boss details */
	public CityEventVO extraCityEventData;

	/**
	 * The player's standing in a city event; score and rank are -1 when unchanged.
	 */
	public class CityEventVO
	{
		public string name;
		/** the event's score item */
		public int scoreId;
		public int score = -1;
		public int rank = -1;
		public int nextRewardScore;
		public QuestRewardNewVO[] nextReward;
	}
}
