using System;

/** Counts down a span of days from the moment it is (re)started, e.g. for "don't show again today" choices. */
public class TimeWatcher
{
	private DateTime endTime;

	public TimeWatcher(int days)
	{
		UpdateTimeWatcher(days);
	}

	/** Restarts the watch for the given number of days from now. */
	public void UpdateTimeWatcher(int days)
	{
		endTime = DateTime.UtcNow.AddDays(days);
	}

	public bool IsTimesUp()
	{
		return DateTime.UtcNow >= endTime;
	}
}
