/*
 * Counts down to an end moment measured in real time since startup and raises updateHandler about
 * once a second with the whole seconds left. Assigning timeSecs fixes the end moment and primes
 * mDelta, so the next Update beats at once. Beats stop after one that reports zero.
 */
using System;
using UnityEngine;

public class DownCounting : MonoBehaviour
{
    #region models

    public int timeSecs
    {
        // Truncated to whole seconds and clamped so it never goes below zero.
        get { return Mathf.Max((int)(mEnd - Time.realtimeSinceStartup), 0); }
        set
        {
            // Kept at 1 or more so that even assigning 0 or a negative value produces one beat
            // reporting 0 before the beats stop.
            mCountdown = Mathf.Max(value, 1);
            mEnd = Time.realtimeSinceStartup + Mathf.Max(value, 0);
            mDelta = 1;
        }
    }

    #endregion

    #region core handlers

    void Update()
    {
        if (mCountdown > 0)
        {
            // mDelta adds up scaled frame time, so the spacing of beats follows Time.timeScale
            // while the reported value comes from real time.
            if ((mDelta += Time.deltaTime) >= 1f)
            {
                mCountdown = timeSecs;
                mDelta = 0;
                OnBeat();
            }
        }
    }

    #endregion

    #region helper methods

    public string GetFormatTimer()
    {
        return PrideRo.Utils.ts2HMS(timeSecs);
    }

    public string GetFormatTimerWithDay()
    {
        return PrideRo.Utils.FormatDowncount(timeSecs, true);
    }
    #endregion

    #region simple event

    private event EventHandler<SimpleEventArgs> _updateHandler;

    public event EventHandler<SimpleEventArgs> updateHandler
    {
        add
        {
            // Removing before adding stops the same handler from being subscribed twice.
            _updateHandler -= value;
            _updateHandler += value;
        }
        remove { _updateHandler -= value; }
    }

    private void OnBeat()
    {
        if (_updateHandler != null)
        {
            _updateHandler(this, new SimpleEventArgs(timeSecs));
        }
    }

    #endregion

    #region privates

    private int mCountdown;
    private float mEnd;
    private float mDelta;

    #endregion
}
