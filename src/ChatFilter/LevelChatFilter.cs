/*
 * Blocks sending once LevelFilterHelper's remaining chat count is zero or less and shows a
 * confirmation dialog instead. Confirming re-sends the captured text as a notification. Its
 * FilterLevel is the highest, so the manager runs it last.
 */
using PureMVC.Patterns;

namespace ChatFilter
{   
    public class LevelChatFilter : Notifier, IChatFilter
    {
        private TimeWatcher timeWatcher = new TimeWatcher(1);

        #region IChatFilter Members

        public int FilterLevel
        {
            get { return int.MaxValue; }
        }

        public bool Filter(ref string res)
        {
            var times = BaseSingleton<LevelFilterHelper>.Instance.PlayerChatTimes;
            var isExceed = IsTimesUp(times);
            // The text is copied because a lambda cannot capture a ref parameter.
            var msg = res;
            if (isExceed)
            {

                ConfirmationVO vo = ConfirmationExtension.GetConfirmationVO("Chat.Tips.1", null, 3);
                var cmft = ConfirmationExtension.SetConfrimCallBack(vo, (bool isconfrim) =>
                {
                    if (isconfrim)
                    {
                        SendNotification("kbchatmediator_send_message", msg);
                    }
                });
                ConfirmationExtension.ShowConfimView(cmft);
            }
            return !isExceed;
        }

        #endregion

        private bool IsTimesUp(int curTimes)
        {
            return curTimes <= 0;
        }
    }
}
