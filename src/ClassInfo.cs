using System.Collections.Generic;

/**
 * The player's classes and talents (UserClassService.getClassInfo, switchToClass and the talent upgrades).
 */
public class ClassInfo : BaseVO
{
	/** the player's class, 1 up */
	public int selectedClass;
	public int classCoin;
	/** talents shared by all classes, by talent id */
	public Dictionary<string, TalentVO> sharedTalent;
	/** the GvG classes, by class id */
	public Dictionary<string, ClassVO> classes;
	/** the combat classes, by class id */
	public Dictionary<string, ClassVO> combatClasses;

	/** set by the client: the class to show first (index, -1 for none) */
	public int clickClass;
	/** set by the client: false when the answer only updates the shown view */
	public bool isInit;

	/**
	 * Marks each talent with where it belongs, so the view can send the right upgrade request.
	 */
	public void FixData()
	{
		if (sharedTalent != null)
		{
			foreach (TalentVO talent in sharedTalent.Values)
			{
				talent.isShared = true;
				talent.isCombat = false;
			}
		}
		MarkTalents(classes, false);
		MarkTalents(combatClasses, true);
	}

	private static void MarkTalents(Dictionary<string, ClassVO> classList, bool isCombat)
	{
		if (classList == null)
		{
			return;
		}
		foreach (ClassVO classVO in classList.Values)
		{
			if (classVO.talent == null)
			{
				continue;
			}
			foreach (TalentVO talent in classVO.talent.Values)
			{
				talent.isShared = false;
				talent.isCombat = isCombat;
			}
		}
	}
}

/**
 * One class of the player: its level, experience and its own talents.
 */
public class ClassVO
{
	public int classId;
	public int level;
	public int xp;
	/** the class's talents, by talent id */
	public Dictionary<string, TalentVO> talent;
}

/**
 * One talent of the player: its level, the cost of the next level and the upgrade under way.
 */
public class TalentVO
{
	public int talentId;
	public int level;
	public int maxLevel;
	/** class coins the next level costs */
	public int classCoinCost;
	/** seconds the running upgrade takes in all */
	public float timeRequire;
	/** seconds left of the running upgrade; the view counts it down */
	public float leftTime;
	/** set by ClassInfo.FixData */
	public bool isShared;
	public bool isCombat;

	/**
	 * Ends the running upgrade: one level up, and the cost and time of the next level, worked out
	 * with the talents shown beside it.
	 */
	public void Upgrade(List<TalentVO> talents)
	{
		level = System.Math.Min(level + 1, maxLevel);
		leftTime = 0;
		if (level < maxLevel)
		{
			classCoinCost = TalentUtils.CalculateGvGClassTalentByType(talentId, level + 1, talents, "Gift_Up_Cost");
			timeRequire = TalentUtils.CalculateGvGClassTalentByType(talentId, level + 1, talents, "Gift_Up_Time");
		}
		else
		{
			classCoinCost = 0;
			timeRequire = 0;
		}
	}
}
