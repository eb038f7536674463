// Stand-in for the Facebook app-event logger: events are neither sent nor recorded.
using System.Collections;

public static class FBEventLogger
{
	public static void logEvent(string eventName, double valueToSum, Hashtable parameters)
	{
	}
}
