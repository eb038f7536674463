/**
 * The areas of one quest map (QuestService.getAreas, CityEventService.getAreas, WorldBossService.getAreas),
 * also the answer of QuestService.claimFullReward.
 */
public class AreaListVO : BaseVO
{
	/** the map's id, e.g. "0_1" */
	public string id;
	public QuestType type;
	public QuestAreaVO[] areas;
	/** the maps, to find the player's newest unlocked default map */
	public QuestMapVO[] maps;
	public BossItemVO[] bossList;
	/** the world boss event's details */
	public ExtraCityDetailsVO extraCityDetails;
	/** 1: every area is done and the map's full-completion reward can be claimed */
	public int fullReward;

	public class ExtraCityDetailsVO
	{
		public string name;
		public string des;
		/** seconds until the event ends */
		public int countdown;
		public int score;
		public int rank;
		public int guildScore;
		public int guildRank;
		/** city events: the score of the next grade and its reward */
		public int nextRewardScore;
		public QuestRewardNewVO nextReward;
	}
}
