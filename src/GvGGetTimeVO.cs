using System.Collections.Generic;

/**
 * The guild-vs-guild battle times the guild can choose from, and the one it chose.
 */
public class GvGGetTimeVO : BaseVO
{
	public List<GvGTimeVO> optionalTimes;
	public int selectedTimeId;

	/** the time with this id, null if there is none */
	public GvGTimeVO GetTimeVO(int timeId)
	{
		if (optionalTimes == null)
		{
			return null;
		}
		return optionalTimes.Find(t => t != null && t.timeId == timeId);
	}

	/** the chosen time */
	public GvGTimeVO GetCurrentTimeVO()
	{
		return GetTimeVO(selectedTimeId);
	}
}

/**
 * A battle time to choose: its id and the hour of the day (UTC) it starts at.
 */
public class GvGTimeVO
{
	public int timeId;
	public int time;
}
