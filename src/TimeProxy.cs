using System;
using PureMVC.Patterns;

/**
 * Countdown to the next refresh of the arena list: totalSeconds is set from the server and then reads the seconds left.
 */
public class TimeProxy : Proxy
{
	public new const string NAME = "TimeProxy";

	DateTime endTime = DateTime.UtcNow;

	public TimeProxy() : base(NAME)
	{
	}

	public int totalSeconds
	{
		get
		{
			double left = (endTime - DateTime.UtcNow).TotalSeconds;
			return left > 0 ? (int)Math.Ceiling(left) : 0;
		}
		set
		{
			endTime = DateTime.UtcNow.AddSeconds(value);
		}
	}
}
