/*
 * Rejects a message sent less than ten seconds after the last accepted one and shows a notice
 * instead. Each accepted message restarts the interval. The check is skipped while the chat count
 * is zero or less, which leaves that case to LevelChatFilter. FilterLevel 0 makes it run first.
 */
using PrideRo;
using UnityEngine;

namespace ChatFilter
{
    public class TimeIntervalFilter : IChatFilter
    {
        /// <summary>
        /// Stores the Unix seconds of the last accepted message; it starts at 0, so the first
        /// message passes.
        /// </summary>
        private int lastChatTime;
        private readonly int MinChatInterval = 10;//10 seconds

        #region IChatFilter Members

        public int FilterLevel
        {
            get { return 0; }
        }

        public bool Filter(ref string res)
        {
            // Reading this property may also refill the count (see LevelFilterHelper).
            if (BaseSingleton<LevelFilterHelper>.Instance.PlayerChatTimes <= 0)
                return true;
            var inCD = true;
            var timeSpan = GetTimeSpan();
            if (ChatAlreadyCD(timeSpan))
            {
                lastChatTime = GetCurTime();
            }
            else
            {
                ConfirmationVO vo = ConfirmationExtension.GetConfirmationVO("Chat.Tips.2", null, 1);
                ConfirmationExtension.ShowConfimView(vo);
                inCD = false;
            }
            return inCD;
        }

        #endregion

        private int GetCurTime()
        { 
            return (int)Utils.getUnixTime_UTC_NOW();
        }

        private int GetTimeSpan()
        {
            var curTime = GetCurTime();
            return curTime - lastChatTime;
        }

        private bool ChatAlreadyCD(int timeSpan)
        {
            var cd = this.GetCD(timeSpan);
            // Since cd is an int, this means the interval has fully elapsed: 12 s since the last
            // message gives -2 and passes, while 7 s gives 3 and is rejected.
            return cd < float.Epsilon;
        }

        private int GetCD(int timeSpan)
        {
            var cd = MinChatInterval - timeSpan;
            return cd;
        }
    }
}
