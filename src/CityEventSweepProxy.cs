/*
 * Drives the city-event sweep flow through gateway.php. RequestSweepEnterInfo stores the event id,
 * and the start, progress, interrupt and reward requests that follow reuse that stored id, so it
 * must run first. Each handler acts only on a successful reply, mostly re-broadcasting it as a
 * notification; the reward handler instead reloads the event's quest areas or sends the player to
 * the quest module.
 */
using UnityEngine;
using System.Collections.Generic;


public class CityEventSweepProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "cityeventsweepproxy";

    /// <summary>
    /// Looks the proxy up in the facade each time, so it is null until an instance is registered
    /// under NAME.
    /// </summary>
    public static CityEventSweepProxy Instance
    {
        get
        {
            return ApplicationFacade.Instance.RetrieveProxy(NAME) as CityEventSweepProxy;
        }
    }

    /// <summary>
    /// Empty until RequestSweepEnterInfo runs; every later request sends this value, and the retry
    /// uses emptiness to detect that no event was chosen.
    /// </summary>
    private string eventId = string.Empty;

    public CityEventSweepProxy()
        : base(NAME)
    {

    }

    public void RequestSweepEnterInfo(string eventId)
    {
        this.eventId = eventId;
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CityEventService.enterSweepingInfo");
        varsDict.Add("eventId", eventId);

        DServerConnection.instance.Post<CityEventSweepEnterInfoVO>("gateway.php", varsDict, OnRequestEnterSweepInfo);
    }

    public void RetryRequestSweepEneterInfo()
    {
        // Without a stored event id there is nothing to retry, so the player is sent back to the
        // home module instead.
        if (string.IsNullOrEmpty(eventId)) { SendNotification("sideBarClick", "module_home"); return; }
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CityEventService.enterSweepingInfo");
        varsDict.Add("eventId", eventId);

        DServerConnection.instance.Post<CityEventSweepEnterInfoVO>("gateway.php", varsDict, OnRequestEnterSweepInfo);
    }

    private void OnRequestEnterSweepInfo(CityEventSweepEnterInfoVO vo)
    {
        if (vo.success)
        {
            ApplicationFacade.Instance.SendNotification("notification_city_event_sweep_show", vo);
        }
    }

    public void RequestStartSweep(string planId)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CityEventService.startSweeping");
        varsDict.Add("eventId", eventId);
        varsDict.Add("plan", planId);

        DServerConnection.instance.Post<CityEventSweepStartInfoVO>("gateway.php", varsDict, OnRequestStartSweep);
    }

    private void OnRequestStartSweep(CityEventSweepStartInfoVO vo)
    {
        if (vo.success)
        {
            SendNotification("notification_city_event_sweep_start", vo);
        }
    }

    public void RequestSweeping()
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CityEventService.getSweepingInfo");
        varsDict.Add("eventId", eventId);
        // Only the progress poll adds these two flags to its request fields.
        varsDict.Add("ignoreRetry", "true");
        varsDict.Add("showErrorNotice", "true");

        DServerConnection.instance.Post<CityEventSweepingInfoVO>("gateway.php", varsDict, OnRequestSweeping);
    }

    private void OnRequestSweeping(CityEventSweepingInfoVO vo)
    {
        if (vo.success)
        {
            SendNotification("notification_city_event_sweeping", vo);
        }
    }

    public void ReqeustInterruptSweep()
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CityEventService.stopSweeping");
        varsDict.Add("eventId", eventId);

        DServerConnection.instance.Post<CityEventSweepInterruptVO>("gateway.php", varsDict, OnRequestSweepingInterrupt);
    }

    private void OnRequestSweepingInterrupt(CityEventSweepInterruptVO vo)
    {
        if (vo.success)
        {
            // The close notification is sent before the interrupt result, so the current sweep
            // view closes before the result is shown.
            SendNotification("notification_city_event_sweep_interrupt_close");
            SendNotification("notification_city_event_sweep_interrupt", vo);
        }
    }

    public void RequestGetSweepReward()
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CityEventService.getSweepingRewards");
        varsDict.Add("eventId", eventId);

        DServerConnection.instance.Post<CityEventSweepGetRewardsVO>("gateway.php", varsDict, OnRequestGetSweepReward);
    }

    private void OnRequestGetSweepReward(CityEventSweepGetRewardsVO vo)
    {
        if (vo.success)
        {
            // CE_OK reloads the areas of the stored event through QuestProxy; any other logic code
            // sends the player to the quest module.
            if (vo.logicCode == CityEventConstants.CE_OK)
            {
                QuestProxy questProxy = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
                questProxy.GetAreas(eventId, QuestType.cityEvent);
            }
            else
            {
                ApplicationFacade.Instance.SendNotification("sideBarClick", "module_quest");
            }
        }
    }
}
