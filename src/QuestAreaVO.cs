/**
 * One area of a quest map, as listed by AreaListVO.
 */
public class QuestAreaVO
{
	/** "<map id>_<area index>" */
	public string id;
	public QuestType questType;
	/** percent done, negative for areas without an end (city events) */
	public int progress;
	public int costAP;
	/** number of card rewards of the area */
	public int totalReward;
	/** ids of the card rewards already got */
	public string[] card;
	/** the boss of a boss area; null while it is locked */
	public LimitVO limit;
	/** city event / world boss area details */
	public ExtraAreaInfoVO extraAreaInfo;

	public class LimitVO
	{
		public int bossId;
		public int cardImgID;
		public QuestRewardNewVO[] newDrop;
	}

	public class ExtraAreaInfoVO
	{
		public string name;
		public string des;
		public int scoreId;
		public QuestRewardNewVO[] drops;
	}
}
