/*
 * Drives the anti-cheat question popup for players above level 30. On loadInfoOk it starts a
 * clock; each time the clock elapses it asks the proxy for a question and registers itself again.
 * The proxy replies with ANTI_CHEAT_QUESTION, which this mediator uses to show and fill the view,
 * or to hide it when the body is null. The view's answer message is passed back to the proxy for
 * checking.
 */
using Fenverix.AntiCheat.AntiCheatVO;
using Fenverix.DealyEventSystem;
using UnityEngine;


namespace Fenverix.AntiCheat
{
    public class AntiCheatMediator : BaseMediator
    {
        /// <summary>
        /// Fallback interval, used when the loaded info gives no positive antiCheatTime.
        /// </summary>
        public static int       TIME = 900; //默认15分钟触发

        /// <summary>
        /// Created once; while it is non-null, later loadInfoOk notifications do not start another
        /// clock.
        /// </summary>
        private GetQuestionClock timingTask;

        public AntiCheatMediator(object view) : base(view)
        {
        }

        public override string GetModuleName()
        {
            return m_mediatorName;
        }

        public override System.Collections.Generic.IList<string> ListNotificationInterests()
        {
            var interests = base.ListNotificationInterests();
            interests.Add("ANTI_CHEAT_QUESTION");
            interests.Add("loadInfoOk");
            return interests;
        }

        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            base.HandleNotification(notification);

            switch (notification.Name)
            {
                case "ANTI_CHEAT_QUESTION":
                    // A null body with the popup open closes it. Otherwise the view is shown,
                    // filled, and scaled from 0.6 to full size over 0.3 seconds.
                    if (notification.Body == null && isActive)
                    {
                        ShowView(false);
                    }
                    else
                    {
                        ShowView(true);
                        (View as AntiCheatView).SetContent(notification.Body as AntiCheatVO.QuestionVO);
                        DoTweenHelper.To(() => Vector3.one * 0.6f, _newScale => View.transform.localScale = _newScale, Vector3.one, 0.3f);
                    }
                    break;
                case "loadInfoOk":
                    if (PlayerInfoProxy.Instance().PlayerLevel > 30 && timingTask == null)
                    {
                        LoadInfoVO vo = notification.Body as LoadInfoVO;
                        // A positive server value wins, e.g. 600 gives an interval of 600;
                        // otherwise the default TIME of 900 is used.
                        int time = vo != null && vo.antiCheatTime > 0 ? vo.antiCheatTime : TIME;
                        timingTask = new GetQuestionClock(time, GetQuestion);
                        timingTask.RegisterTimingTask();

                        InitView(null);
                    }

                    break;
            }
        }

        protected override void ViewEventHandler(string _msgName, object _msgBody)
        {
            switch (_msgName)
            {
                case "anti_cheat_answer":
                    // The view sends its selected answer boxed as an int.
                    Facade.RetrieveProxy<AntiCheatProxy>().ReqAnswer((int)_msgBody);
                    break;
            }
        }

        private void GetQuestion()
        {
            // When the feature is off, the clock is not registered again. Because timingTask stays
            // set, loadInfoOk will not create another clock, so questions stop.
            if (!ApplicationVO.IsFeatureOn(FEATURE_ID.FEATURE_ID_DAILY_REWARD))
            {
                return;
            }

            Facade.RetrieveProxy<AntiCheatProxy>().ReqGetQuestion();
            // Registering again after each request makes the clock repeat at the same interval.
            timingTask.RegisterTimingTask();
        }

        //显示View
        private void ShowView(bool _show = true)
        {
            isActive = _show;
            View.gameObject.SetActive(_show);

            MainContainer.ShowScreeMaskWhitCounter(this, _show, false, 0.7f, 0.7f, null);
        }
    }

    /// <summary>
    /// Holds an interval and a callback so the same object can be registered again and again with
    /// the delay-event service, using its own hash code as the event id.
    /// </summary>
    public class GetQuestionClock
    {
        private readonly int _TIME;
        private readonly DelayCallBackHandler _TimingTaskAction; //执行的方法


        public GetQuestionClock(int _time, DelayCallBackHandler _task)
        {
            _TIME = _time;
            _TimingTaskAction = _task;
        }

        public void RegisterTimingTask()
        {
            FPSDisplay.Instance.SafeAddDelayEventWithOutTimeStamp(this.GetHashCode(), _TIME, _TimingTaskAction);
        }
    }
}
