/*
 * Keeps delayed callbacks keyed by their due time and fires the ones that are due when a caller
 * reports the current time. Callbacks that share a due time are combined into one delegate in a
 * sorted dictionary, so the first key is the earliest; that key is cached in minNearTime, which
 * makes CheckMinTime a cheap test. An optional checker map records the due time each event id was
 * registered at, so an event can be moved with UpdateDelayEventTime or cancelled with RemoveEvent
 * using only its id. Firing a time removes its callbacks and every event id recorded at that time.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Fenverix.DealyEventSystem
{
    public delegate void DelayCallBackHandler();
    public class DelayEventSystem
    {
        /// <summary>
        /// Multiplier applied by GetCurrentTime; at 1, times stay in whole seconds.
        /// </summary>
        public readonly int MilliSecondCount = 1; //现在毫秒秒可以不用转换了类型跟秒同一类型
        /// <summary>
        /// Maps each event id to the due time it was registered at.
        /// </summary>
        public Dictionary<int, int> DelayEventChecker { get; private set; }
        /// <summary>
        /// Maps a due time to its combined callbacks; being sorted, iteration starts at the
        /// earliest time. It goes back to null once it empties after firing.
        /// </summary>
        public SortedDictionary<int, DelayCallBackHandler> DelayCallBackContainer { get; private set; }

        /// <summary>
        /// Earliest pending due time, or -1 when nothing is pending.
        /// </summary>
        int minNearTime;   //最近时间

        public bool IsNullorEmty()
        {
            if (DelayCallBackContainer == null)
            {
                return true;
            }
            return DelayCallBackContainer.Count <= 0;
        }

        /// <summary>
        /// 保存延时回调
        /// </summary>
        /// <param name="delayTime">Delay time.</param>
        /// <param name="delayCallBack">Delay call back.</param>
        public void PushCallBack(int delayTime, DelayCallBackHandler delayCallBack)
        {
            if (DelayCallBackContainer == null)
            {
                DelayCallBackContainer = new SortedDictionary<int, DelayCallBackHandler>();
            }

            // A second callback at the same time is chained onto the existing delegate instead of
            // replacing it.
            if (DelayCallBackContainer.ContainsKey(delayTime))
            {
                DelayCallBackContainer[delayTime] += delayCallBack;
            }
            else
            {
                DelayCallBackContainer.Add(delayTime, delayCallBack);
            }
            GetNearTime();
        }

        /// <summary>
        /// 保存事件id,公用一个回调方法的时候使用
        /// </summary>
        /// <returns><c>true</c>, if checker was possed, <c>false</c> otherwise.</returns>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="delayTime">Delay time.</param>
        public bool PushChecker(int eventId, int delayTime)
        {
            if (DelayEventChecker == null)
            {
                DelayEventChecker = new Dictionary<int, int>();
            }

            // A duplicate id is refused, and the first registration's time stays unchanged.
            if (HasEventChecker(eventId))
            {
                return false;
            }

            DelayEventChecker.Add(eventId, delayTime);
            return true;
        }

        /// <summary>
        /// 延长时间
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="newDelayTime">New delay time.</param>
        /// <param name="delayCallBack">Delay call back.</param>
        public void UpdateDelayEventTime(int eventId, int newDelayTime, DelayCallBackHandler delayCallBack)
        {
            // The id's old time locates the callback to unhook. For an unknown id the lookup gives
            // -1, nothing is removed, and the callback is just added at the new time.
            int lastTime = GetEventDelayTime(eventId);
            UpdateContainer(lastTime, newDelayTime, delayCallBack);
            // Setting by index also records the id when it was not there before.
            UpdateChecker(eventId, newDelayTime);
        }

        /// <summary>
        /// 移除EventID 譬如主动点击了某个按钮
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="delayCallBack">Delay call back.</param>
        public void RemoveEvent(int eventId, DelayCallBackHandler delayCallBack)
        {
            int lastTime = GetEventDelayTime(eventId);
            RemoveEventInContainer(lastTime, delayCallBack);
            RemoveChecker(eventId);
            GetNearTime();
        }

        /// <summary>
        /// 抛出相对应时间的事件
        /// </summary>
        /// <param name="curTime">Cur time.</param>
        public void TriggerLostTime(int curTime)
        {
            InvokeLostTimeEvent(curTime);
        }

        //以上是对外接口
        /**
         * 以下是对内实现
         */

        /// <summary>
        /// 获取当前时间 单位为秒
        /// </summary>
        /// <returns>The current time.</returns>
        /// <param name="second">Second.</param>
        public int GetCurrentTime(int second = 0)
        {
            // Floors the seconds since startup and adds the offset; for example, 12.7 seconds with
            // second 30 gives 42.
            int result = (Mathf.FloorToInt(Time.realtimeSinceStartup) + second) * MilliSecondCount;
            return result;
        }
            
        public bool CheckMinTime(int curTime)
        {
            // A value of -1 means nothing is pending, so nothing can be due.
            if (minNearTime < 0)
            {
                return false;
            }
            // Lets callers skip TriggerLostTime until the earliest due time is reached.
            return curTime >= minNearTime;
        }

        //由外而内调用过来的 更新事件
        private void UpdateContainer(int lastTime, int newDelayTime, DelayCallBackHandler delayCallBack)
        {
            RemoveEventInContainer(lastTime, delayCallBack);
            PushCallBack(newDelayTime, delayCallBack);
        }

        //由外而内 移除事件
        private void RemoveEventInContainer(int lastTime, DelayCallBackHandler delayCallBack)
        {
            if (DelayCallBackContainer != null && DelayCallBackContainer.ContainsKey(lastTime))
            {
                // Removing one delegate leaves the others at that time; once none remain the key
                // is dropped so the time no longer counts as pending.
                DelayCallBackContainer[lastTime] -= delayCallBack;
                if (DelayCallBackContainer[lastTime] == null)
                {
                    DelayCallBackContainer.Remove(lastTime);
                }
            }
        }

        //由外而内更新相应的eventID
        private void UpdateChecker(int eventId, int newDelayTime)
        {
            DelayEventChecker[eventId] = newDelayTime;
        }

        //由外而内中 移除相应的eventID
        private void RemoveChecker(int eventId)
        {
            if (HasEventChecker(eventId))
            {
                DelayEventChecker.Remove(eventId);
            }
        }

        //判断是否有该实际节点事件
        private bool HasEventChecker(int eventId)
        {
            return DelayEventChecker != null && DelayEventChecker.ContainsKey(eventId);
        }

        //获取相应eventID的事件节点
        private int GetEventDelayTime(int eventId)
        {
            if (DelayEventChecker == null || !DelayEventChecker.ContainsKey(eventId))
            {
                return -1;
            }
            return DelayEventChecker[eventId];
        }

        //抛出之前注册的事件
        private bool TriggerTime(int curTime)
        {
            if (DelayCallBackContainer.ContainsKey(curTime))
            {
                if (DelayCallBackContainer[curTime] != null)
                {
                    // All callbacks that share this time run as a single call.
                    DelayCallBackContainer[curTime]();
                }

                DelayCallBackContainer.Remove(curTime);

                // Every event id recorded at this time is dropped as well, so PushChecker accepts
                // those ids again.
                RemoveCheckAtDelayTime(curTime);

                // 移除完成列表的事件
                if (DelayCallBackContainer.Count == 0)
                {
                    // A null container is what IsNullorEmty and GetNearTime treat as nothing
                    // pending.
                    DelayCallBackContainer = null;
                }

                GetNearTime();

                return true;
            }
            return false;
        }

        //移除具体某个时间相对应的eventID
        private void RemoveCheckAtDelayTime(int delayTime)
        {
            // Ids are collected first and removed afterwards, because a Dictionary cannot be
            // changed while it is being enumerated.
            List<int> removeList = null;
            foreach (var item in DelayEventChecker)
            {
                if (item.Value == delayTime)
                {
                    if (removeList == null)
                    {
                        removeList = new List<int>();
                    }
                    removeList.Add(item.Key);
                }
            }

            if (removeList != null)
            {
                foreach (var item in removeList)
                {
                    DelayEventChecker.Remove(item);
                }
            }
        }

        //抛出所有以前相对应到时间的事件
        private bool InvokeLostTimeEvent(int curTime)
        {
            List<int> removeList = null;
            foreach (var item in DelayCallBackContainer)
            {
                // Keys are sorted, so the first key later than now ends the scan; with keys 5, 8
                // and 12 at time 9, only 5 and 8 fire.
                if (item.Key > curTime)
                {
                    break;
                }

                if (removeList == null)
                {
                    removeList = new List<int>();
                }
                removeList.Add(item.Key);//把过期的key保存下来
            }
            // 如果有过期的就执行
            if (removeList != null)
            {
                foreach (var item in removeList)
                {
                    TriggerTime(item);
                }
                return true;
            }
            // Reached only when nothing was due, since TriggerTime already refreshes the cache
            // after each firing.
            GetNearTime();
            return false;
        }

        //获取最近的时间
        private void GetNearTime()
        {
            int nearTime = -1;
            if (DelayCallBackContainer != null)
            {
                // The first key of the sorted dictionary is the smallest, so reading one entry is
                // enough.
                foreach (var item in DelayCallBackContainer)
                {
                    nearTime = item.Key;
                    break;
                }
            }

            minNearTime = nearTime;
        }

    }
}

/// <summary>
/// Fixed ids for delay events. Values must stay distinct, because PushChecker refuses an id that is
/// still pending.
/// </summary>
public class DelayEventId
{
    public const int HOME_EVENT_ID = 1000;
    //周年情人节礼包
    public const int ANNIVERSARTY_GIFT = 2001;
    //万圣节南瓜车
    public const int HALLOWEEN_PUMPKIN = 2002;
    //万圣节南瓜车 跟RE同步配置信息
    public const int HALLOWEEN_PUMPKIN_GDS_CHECK = 2003;
}
