/*
 * Data objects for daily quests: overall counts with missions and reward tiers, each mission's
 * goals and rewards, and one refreshed mission with its completedCount.
 */
using System;

public class DailyQuestVO : BaseVO
{
	public int refreshCount;
	public int totalCount;
	public DailyQuestMissionVO[] m_mission;
	public int completedCount;
	/// <summary>
	/// A jagged array: each outer entry holds its own array of rewards.
	/// </summary>
	public QuestRewardNewVO[][] completeRewards;

	public DailyQuestVO()
	{
	}
}
public class DailyQuestMissionVO
{
	public int index;
	public int missionID;
	public int missionRarity;
	public int missionState;
	public int claimState;
	public DailyQuestGoalVO[] goals;
	public QuestRewardNewVO[] rewards;

	public DailyQuestMissionVO()
	{
	}
}
public class DailyQuestClaimRefreshVO : BaseVO
{
	public DailyQuestMissionVO m_mission;
	public int completedCount;

	public DailyQuestClaimRefreshVO()
	{
	}
}
public class DailyQuestGoalVO
{
	public int goalID;
	/// <summary>
	/// Each element is typed only as object, so code that reads it must cast it to the expected
	/// type.
	/// </summary>
	public System.Object[] args;
	public string desc;

	public DailyQuestGoalVO()
	{
	}
}
