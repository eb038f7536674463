using System;
using System.Collections.Generic;

/**
 * The result of a guild boss battle (GuildService.viewResult / roll): the boss, the guild's crest,
 * the members by reward group, the player's standing and the dice roll.
 */
public class GuildBossResult : BaseVO
{
	public int battleId;
	/** the boss's card image */
	public int imgID;
	public CrestSetting crest;
	/** "guild.boss.result_<bossResult>" */
	public int bossResult;
	/** seconds until the boss goes away */
	public int leftDieTime;
	public GuildBossResultGroup[] groups;
	public GuildBossResultMember my;
	/** the player's reward group */
	public int group;
	/** the player's dice roll, 0 when not rolled yet */
	public int rollNum;
	/** seconds left to roll */
	public int leftRollTime;
	/** client side: the answer of a roll */
	public bool isRoll;

	/**
	 * Orders the groups by id and their members by rank (unranked members last).
	 */
	public void FixData()
	{
		if (groups == null)
		{
			return;
		}
		Array.Sort(groups, (a, b) => a.groupId.CompareTo(b.groupId));
		foreach (GuildBossResultGroup g in groups)
		{
			if (g.members != null)
			{
				Array.Sort(g.members, (a, b) => RankOrder(a).CompareTo(RankOrder(b)));
			}
		}
	}

	private static int RankOrder(GuildBossResultMember member)
	{
		return member.rank < 0 ? int.MaxValue : member.rank;
	}
}

/**
 * A reward group of a guild boss result.
 */
public class GuildBossResultGroup
{
	public int groupId;
	public GuildBossResultMember[] members;
}

/**
 * A member's part in a guild boss battle.
 */
public class GuildBossResultMember
{
	public string name;
	public int VIPLV;
	/** -1: not ranked */
	public int rank;
	/** reward group: 0 gold, 1 silver, 2 copper */
	public int group;
	public int performance;
	/** the performance of the last fight */
	public int curPerformance;
	/** fight results by difficulty id */
	public Dictionary<string, int> fights;
	/** dice roll: 0 not rolled yet, below 0 cannot roll */
	public int rollNum;
	public RewardVO[] rewards;
	/** scale of the reward list */
	public float factor = 1;
	/** seconds until the rewards are given */
	public int rewardCountDown;

	/**
	 * The result of the member's fights against a difficulty; 0 when none.
	 */
	public int GetFightRecord(int childId)
	{
		int record = 0;
		if (fights != null)
		{
			fights.TryGetValue(childId.ToString(), out record);
		}
		return record;
	}
}
