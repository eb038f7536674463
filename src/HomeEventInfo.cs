/*
 * Shows one timed event icon on the home panel and a config that maps event types to notification
 * names. SetEventItem stores the event, sets its icon, starts the countdown display, and schedules
 * TimeUp through FPSDisplay under an id derived from the event type. When the time runs out, the
 * item hides itself and raises OnTimeUpEvent with the event data. Clicking the item sends the
 * notification that HomeEventConfig maps to the event type, with the subtype as a string body.
 */
using System;
using Fenverix;
using UnityEngine;

public class HomeEventInfo : MonoBehaviour
{
    [SerializeField]
    private OTA_UITexture ota_icon;

    private HomePanelVO.EventInfoVO eventInfo;
    private CountDown countDown;

    public event Action<HomeEventInfo, HomePanelVO.EventInfoVO> OnTimeUpEvent;


    void Awake()
    {
        countDown = this.transform.Find("CountDown").GetComponent<CountDown>();
        UIEventListener.Get(this.gameObject).onClick = (GameObject go) =>
        {
            // The config lookup happens at click time, so eventInfo must have been set through
            // SetEventItem first.
            string notification = BaseSingleton<HomeEventConfig>.Instance.GetEventMessage(eventInfo.eventType);
            if(!string.IsNullOrEmpty(notification))
            {
                ApplicationFacade.Instance.SendNotification(notification, eventInfo.subtype.ToString());
            }
        };
    }

    public void SetEventItem(HomePanelVO.EventInfoVO eventInfo)
    {
        if(eventInfo == null)
        {
            return;
        }
        this.eventInfo = eventInfo;
        SetOtaIcon(eventInfo.eventType);
        // The id depends only on the event type, so two events of the same type share one
        // delayed-event id.
        FPSDisplay.Instance.SafeAddDelayEventWithOutTimeStamp(GetDelayEventId(eventInfo.eventType), GetHideTime(eventInfo.countDown), TimeUp);
        SetTimeCountDown(eventInfo.countDown);
    }

    private int GetHideTime(int time)
    {
        // Returns the countdown unchanged. The hide delay equals the displayed countdown.
        return time;
    }

    private void SetOtaIcon(int eventType)
    {
        // The icon key is the prefix plus the type number, for example type 3 gives
        // "HomePanel_EventIcon_3".
        ota_icon.SetMiscRes(BaseSingleton<HomeEventConfig>.Instance.eventPrefix + eventType,false);
    }

    private void TimeUp()
    {
        this.gameObject.SetActive(false);
        if (OnTimeUpEvent != null)
        {
            OnTimeUpEvent(this, eventInfo);
        }
    }

    private void SetTimeCountDown(int _leftTime)
    {
        countDown.SetCountDown(_leftTime,null);
    }

    private static int GetDelayEventId(int id)
    {
        // Offsets the type by 1000 for the delayed-event id, for example type 5 gives 1005.
        return 1000 + id;
    }
}

public class HomeEventConfig : BaseSingleton<HomeEventConfig>
{
    private class EventInfoMap
    {
        public string[] events;
    }

    public string eventPrefix = "HomePanel_EventIcon_";
    readonly private string DefualtEventNotification = "HomePanel_Event_";

    private EventInfoMap eventMessages;

    private bool inited = false;

    protected override void Init()
    {
        inited = true;

        // Fills the events array from a resource file. Array index 0 holds the message for event
        // type 1.
        eventMessages = FilesHelper.GetObjectFormResources<EventInfoMap>("GameCfg/HomePanel/HomeEventCfg");
    }

    public string GetEventMessage(int key)
    {
        // Event types are 1-based. The decrement turns them into array indexes.
        key--;
        if (eventMessages == null || eventMessages.events.Length <= key || eventMessages.events[key] == null)
        {
            // The fallback is built from the decremented key. For example, key 5 with only three
            // entries gives "HomePanel_Event_4".
            return DefualtEventNotification + key;
        }

        return eventMessages.events[key];
    }
}
