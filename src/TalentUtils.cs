using System.Collections.Generic;

/**
 * Class talent numbers from the talent level data (GDSVO.talentLevel).
 */
public static class TalentUtils
{
	/**
	 * A value of talent id at the level: "Gift_Up_Cost" the class coins the level costs,
	 * "Gift_Up_Time" the seconds its upgrade takes. 0 when the data has no such level or key.
	 * talents are the talents shown beside it.
	 */
	public static int CalculateGvGClassTalentByType(int id, int level, List<TalentVO> talents, string key)
	{
		GDSVO gds = GDSProxy.Instance.gdsVO;
		if (gds == null || gds.talentLevel == null)
			return 0;
		Dictionary<string, TalentLevel> levels;
		TalentLevel info;
		if (!gds.talentLevel.TryGetValue(id.ToString(), out levels) || levels == null || !levels.TryGetValue(level.ToString(), out info) || info == null)
			return 0;
		switch (key)
		{
			case "Gift_Up_Cost":
				return info.classCoinCost;
			case "Gift_Up_Time":
				return (int)System.Math.Round(info.timeRequire);
		}
		return 0;
	}
}
