using System.Collections.Generic;

/**
 * GameService.getEventCenterInfo: the events shown in the event center and on the home banner.
 */
public class EventCenterVO : BaseVO
{
	public List<EventItemInfo> EventItems;

	/**
	 * Drops the empty entries and the events that have already ended (unless they run forever).
	 */
	public void FixData()
	{
		if (EventItems == null)
		{
			return;
		}
		long now = PrideRo.Utils.getUnixTime_UTC_NOW();
		EventItems.RemoveAll(item => item == null || (!item.isAlways && item.endTime < now));
	}
}

/**
 * One event: its texts, pictures (img1: icon, img2: list banner, img3: detail banner), end time
 * (unix seconds) unless it runs forever, the module it leads to (direct, with posID for a place
 * in it), its entry limits and rewards. consumptionInfo is set for a gem-spending event.
 */
public class EventItemInfo
{
	public int id;
	public string name;
	public string content;
	public string img1;
	public string img2;
	public string img3;
	public long endTime;
	public bool isAlways;
	public string direct;
	public string posID;
	public ArenaReqVO[] limit;
	public RewardVO[] rewards;
	public EventConsumptionInfo consumptionInfo;
}

/**
 * A gem-spending event: the gems spent so far, the target, and the rewards by gems spent.
 */
public class EventConsumptionInfo
{
	public int curConsumption;
	public int tarConsumption;
	public EventConsumptionItemInfo[] consumptionItems;
}

/**
 * A reward of a gem-spending event: given at limit gems spent; status 0: not reached, 1: can be
 * claimed, 2: claimed.
 */
public class EventConsumptionItemInfo
{
	public int id;
	public int limit;
	public int status;
	public QuestRewardNewVO[] rewards;
}
