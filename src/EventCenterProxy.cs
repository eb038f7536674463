/*
 * Fetches event-center data and serves it to two consumers. GetEventCenter always requests and
 * sends "show_event_center". GetEventList requests only while the static showEventList is true,
 * and otherwise replays the stored ecVo as "getEventList". ApplicationProxy.GAME_SERVICE_POST
 * picks the dedicated endpoint or the gateway. The static fields are shared by all instances.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class EventCenterProxy : Proxy
{
    /// <summary>
    /// Gate for GetEventList. It closes as soon as a request is posted and reopens only in the
    /// no-data branch.
    /// </summary>
    public static bool showEventList = true;
    public static int ecVersion = -1;

    public new const string NAME = "EventCenterProxy";

    public string popUpParentModule;

	public static bool firstEventCenterPop = true;

	public static string focusPosId = string.Empty;

	public static bool doNotClearFocusPosIdOnce = false;

    private EventCenterVO ecVo;

    public EventCenterProxy()
        : base(NAME)
    {
    }

    public void GetEventCenter()
    {
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "GameService.getEventCenterInfo");

        if (ApplicationProxy.GAME_SERVICE_POST)
            DServerConnection.instance.Post<EventCenterVO>("api/game/geteventcenterinfo.php", parames, complteEventCenterHandler);
        else
            DServerConnection.instance.Post<EventCenterVO>("gateway.php", parames, complteEventCenterHandler);
    }

    private void complteEventCenterHandler(EventCenterVO vo)
    {
        // A null reply is ignored, and any earlier ecVo is kept.
        if (vo == null) return;

		vo.FixData();
        SendNotification("show_event_center", vo);
        // Either reply refreshes ecVo, which GetEventList replays later.
        ecVo = vo;
    }

    public void GetEventList()
    {
        //保证不多次请求eventlist
        if (showEventList)
        {
            Dictionary<string, string> parames = new Dictionary<string, string>();
            parames.Add("action", "GameService.getEventCenterInfo");
            if (ApplicationProxy.GAME_SERVICE_POST)
                DServerConnection.instance.Post<EventCenterVO>("api/game/geteventcenterinfo.php", parames, complteEventListHandler);
            else
                DServerConnection.instance.Post<EventCenterVO>("gateway.php", parames, complteEventListHandler);

            // Closed right after posting, before the reply, so repeat calls do not post again.
            showEventList = false;
        }
        else if (ecVo != null)
        {
            SendNotification("getEventList", ecVo);
        }
        else//如果eventcenter和 eventlist二次请求，网络延迟导致错误
        {
            // The gate is closed but no data has arrived yet, so a null body is sent and the gate
            // reopens; the next call requests again.
            SendNotification("getEventList", ecVo);
            showEventList = true;
        }
    }

    private void complteEventListHandler(EventCenterVO vo)
    {
        vo.FixData();
        SendNotification("getEventList", vo);
        ecVo = vo;
    }


    /// <summary>
    /// 累消送奖
    /// </summary>
    /// <param name="id">rewardId</param>
    /// <param name="handler">完成回调</param>
    public void ClaimConsumptionReward(int id, OnClaimConsumptionReward handler)
    {
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "SpendGemsEventService.giveRewards");
        parames.Add("id", id.ToString());
        DServerConnection.instance.Post<BaseVO>("api/spendgemsevent/giverewards.php", parames, (BaseVO vo) => 
        {
            // The reply body is not read. The handler runs only once the reply callback fires, and
            // only when one was given.
            if (handler != null)
                handler();
        });
    }

    public delegate void OnClaimConsumptionReward();
}
