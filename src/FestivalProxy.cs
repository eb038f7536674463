/*
 * Drives two festival mini-games over gateway.php. Each public method posts a FestivalGameService
 * action tagged with the festival ID from HomeProxy, and the matching handler turns the reply into
 * a module notification. The Halloween and Christmas paths use the same three actions (get info,
 * refresh, play) and differ only in notification names. Info and flip replies pass through FixData
 * before being sent on; refresh replies are forwarded unchanged.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;


public class FestivalProxy : Proxy
{
    public const string NAME = "FestivalProxy";
    
    public FestivalProxy() : base(NAME)
    {
    }

    /// <summary>
    /// Looked up through the facade on each access; it is null if the proxy has not been
    /// registered.
    /// </summary>
    public static FestivalProxy Instance
    {
        get { return ApplicationFacade.Instance.RetrieveProxy(NAME) as FestivalProxy; }
    }

    /// <summary>
    /// Falls back to 0 when the home load info or its festival info is missing, and requests are
    /// then sent with gameId 0. HomeProxy must already be registered.
    /// </summary>
    private int festivalId
    {
        get 
        {
            HomeProxy home = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
            if (home.loadInfoVO != null && home.loadInfoVO.festival_info != null)
            {
                return home.loadInfoVO.festival_info.id;
            }

            return 0;
        } 
    }

    public void RequestHalloween()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "FestivalGameService.getGameInfo");
        param.Add("gameId", festivalId.ToString());
        DServerConnection.instance.Post<FestivalInfoVO>("gateway.php", param, OnRequestHalloween);
    }

    private void OnRequestHalloween(FestivalInfoVO vo)
    {
        // FixData runs before notifying, so listeners receive the adjusted VO.
        vo.FixData();
        SendNotification("module_halloween", vo);
    }

    public void RefreshHalloween()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "FestivalGameService.refreshGame");
        param.Add("gameId", festivalId.ToString());
        DServerConnection.instance.Post<FestivalInfoVO>("gateway.php", param, OnRefreshHalloween);
    }

    private void OnRefreshHalloween(FestivalInfoVO vo)
    {
        // Unlike the info and flip replies, the refresh reply gets no FixData call.
        SendNotification("module_halloween_refresh_rep", vo);
    }

    public void FlipHalloweenItem(int index)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "FestivalGameService.playGame");
        param.Add("gameId", festivalId.ToString());
        // The chosen item index is sent as the select parameter of playGame.
        param.Add("select", index.ToString());
        DServerConnection.instance.Post<FestivalFlipVO>("gateway.php", param, OnFlipHalloweenItem);
    }

    private void OnFlipHalloweenItem(FestivalFlipVO vo)
    {
        vo.FixData();
        SendNotification("module_halloween_flip_rep", vo);
    }

    public void RequestChristmas()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "FestivalGameService.getGameInfo");
        param.Add("gameId", festivalId.ToString());
        DServerConnection.instance.Post<FestivalInfoVO>("gateway.php", param, OnRequestChristmas);
    }

    private void OnRequestChristmas(FestivalInfoVO vo)
    {
        vo.FixData();
        SendNotification("module_christmas", vo);
    }

    public void RefreshChristmas()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "FestivalGameService.refreshGame");
        param.Add("gameId", festivalId.ToString());
        DServerConnection.instance.Post<FestivalInfoVO>("gateway.php", param, OnRefreshChristmas);
    }

    private void OnRefreshChristmas(FestivalInfoVO vo)
    {
        SendNotification("module_christmas_refresh_rep", vo);
    }

    public void FlipChristmasItem(int index)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "FestivalGameService.playGame");
        param.Add("gameId", festivalId.ToString());
        param.Add("select", index.ToString());
        DServerConnection.instance.Post<FestivalFlipVO>("gateway.php", param, OnFlipChristmasItem);
    }

    private void OnFlipChristmasItem(FestivalFlipVO vo)
    {
        vo.FixData();
        SendNotification("module_christmas_flip_rep", vo);
    }
}
