/*
 * Singleton holding the PvP playback speed, clamped to 1..4, and notifying OnSpeedChanged on every
 * set.
 */
using System;
using UnityEngine;

public class FightingContext: BaseSingleton<FightingContext> {
    public event Action<int> OnSpeedChanged;
    private int m_pvpSpeed = (int)FightingContext.FightConfig.DEFUALT_SPEED;

    public int PvpSpped {
        set {
            // Listeners receive the clamped value, even when it equals the old one.
            m_pvpSpeed = Mathf.Clamp(value, (int)FightConfig.MIN_SPEED, (int)FightConfig.MAX_SPEED); ;
            if (null != OnSpeedChanged)
            {
                OnSpeedChanged(m_pvpSpeed);
            }

        }
        get {
            return m_pvpSpeed;
        }
    }

    /// <summary>
    /// True only at speed 1, the default.
    /// </summary>
    public bool IsNormalSpeed { get { return FightConfig.DEFUALT_SPEED == m_pvpSpeed; } }
    public static void AddSpeed()
    {
        int nSpeed = BaseSingleton<FightingContext>.Instance.m_pvpSpeed;
        ++nSpeed;
        // Cycles 1, 2, 3, then back to 1: from 3 the increment gives 4, which reaches MAX_SPEED
        // and wraps.
        nSpeed = nSpeed >= FightConfig.MAX_SPEED ? (int)FightConfig.MIN_SPEED : nSpeed;
        BaseSingleton<FightingContext>.Instance.PvpSpped = nSpeed;
    }

    public static void ResetSpeed()
    {
        BaseSingleton<FightingContext>.Instance.PvpSpped = FightConfig.DEFUALT_SPEED;
    }

    public static class FightConfig
    {
        public const int MAX_SPEED = 4;
        public const int MIN_SPEED = 1;
        public const int DEFUALT_SPEED = MIN_SPEED;
    }
}
