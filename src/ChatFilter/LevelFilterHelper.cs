/*
 * Keeps the player's remaining chat count in PlayerPrefs. The count is refilled from a level table
 * when a stored refresh time has passed or the level has risen above the one stored at the last
 * refill. Reading PlayerChatTimes runs that check first, so any read may reset the count, the
 * refresh time and the stored level.
 */
using System;
using System.Collections.Generic;
using PrideRo;
using PureMVC.Patterns;
using UnityEngine;

namespace ChatFilter
{
    public class LevelFilterHelper:BaseSingleton<LevelFilterHelper>
    {
        private readonly string PlayerChatTimesKey ;
        private readonly string PlayerChatLevelKey;
        private readonly int PER_DAY_SOCONDS;

        /// <summary>
        /// The key is an exclusive upper level bound and the value is the chat count granted below
        /// it.
        /// </summary>
        private readonly Dictionary<int, int> dic_levelLimit;


        public LevelFilterHelper()
        {
            PlayerChatTimesKey = "playerchattimeskey";
            PlayerChatLevelKey = "playerchatlevelkey";
            PER_DAY_SOCONDS = 24 * 3600;//24 hours.
            dic_levelLimit = new Dictionary<int, int>
                                 {
                                     {5, 10},
                                     {50, 20},
                                     {80, 30},
                                     {100000, 50}
                                 };		
        }

        public int PlayerChatTimes
        {
            get
            {
                // When IsNextDay is true it has already moved the refresh time 24 hours ahead, and
                // short-circuiting skips IsLevelUped.
                if (IsNextDay() || IsLevelUped())
                {
                    ResetCurTimes();
                }
                // GetInt returns 0 for a key that was never set.
                var times = PlayerPrefs.GetInt(PlayerChatTimesKey);
                return times;
            }
            set
            {
                PlayerPrefs.SetInt(PlayerChatTimesKey, value);
                PlayerPrefs.Save();
            }
        }
        
        public bool IsChatTimesEnough()
        {
            return this.PlayerChatTimes > 0;
        }

        private void ResetCurTimes()
        {
            var times = this.GetChatTimes();
            this.PlayerChatTimes = times;

            // The next refresh becomes the coming UTC midnight, which overwrites the value
            // IsNextDay may have just written.
            DateTime nextDate = DateTime.UtcNow + new TimeSpan(1, 0, 0, 0);
            nextDate = nextDate.Date;
            var time = Utils.ToUnixTime(nextDate);
            PlayerPrefs.SetInt("NextRefreshTime", time);
            PlayerPrefs.SetInt(PlayerChatLevelKey, PlayerInfoProxy.Instance().data.level);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Set the chat filter refresher's clock.
        /// </summary>
        /// <param name="countDown">seconds countDown</param>
        public void SetResetTime(int countDown)
        {
            int now = (int)Utils.getUnixTime_UTC_NOW();
            now += countDown;
            PlayerPrefs.SetInt("NextRefreshTime", now);
            PlayerPrefs.Save();            
        }



        private bool IsNextDay()
        {
            long now = Utils.getUnixTime_UTC_NOW();
            // When no value is stored this reads 0, so the first check refreshes.
            int refreshTime = PlayerPrefs.GetInt("NextRefreshTime");
            var bRefresh = now >= refreshTime;
            if (bRefresh) SetResetTime(PER_DAY_SOCONDS);
            return bRefresh;
        }

        private bool IsLevelUped()
        {
            var curLevel = PlayerInfoProxy.Instance().data.level;
            var lastLevel = PlayerPrefs.GetInt(PlayerChatLevelKey);
            // Only a rise counts; a lower level does not trigger a refill.
            return curLevel > lastLevel;
        }

        public int GetChatTimes()
        {
            var curLevel = PlayerInfoProxy.Instance().data.level;
            var times = 0;
            foreach (var item in this.dic_levelLimit)
            {
                // Entries whose key the level reaches are skipped; e.g. level 30 passes 5, stops
                // at 50 and gets 20. A level of 100000 or more gets 0.
                if (curLevel >= item.Key) continue;
                times = item.Value;
                break;
            }
            return times;
        }


        public void ResetChatTimes(int used)
        {
            // For example, level 10 gives 20; with 25 used, the result clamps to 0.
            var times = this.GetChatTimes() - used;
            times = times < 0 ? 0 : times;
            this.PlayerChatTimes = times;
        }
    }
}
