using UnityEngine;

/// <summary>
/// TimeStamp. The class is in charge of helping keeping track of time span and handling some calculation.
/// </summary>
public class TimeStamp : ImplicitNullChecker
{
    public int StartTime { get; private set; }
    public int Now { get; private set; }

    public TimeStamp()
    {
        UpdateStartTime();
    }

    public int UpdateStartTime()
    {
        StartTime = GetCurTime();
        return StartTime;
    }

    /// <summary>
    /// The span is in whole seconds. Restarting after the read lets back-to-back calls measure
    /// consecutive intervals.
    /// </summary>
    public int GetTimeSpan(bool updateStart = false)
    {
        int span = GetCurTime() - StartTime;
        if (updateStart)
            UpdateStartTime();
        return span;
    }

    public static int GetCurTime()
    {
        // Rounded to the nearest second, so spans can be off by one. Example: start 2.4 → 2 and
        // now 4.6 → 5 gives a span of 3 for 2.2 real seconds.
        return Mathf.RoundToInt(Time.realtimeSinceStartup);
    }
}
