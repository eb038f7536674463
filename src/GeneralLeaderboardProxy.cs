/*
 * Requests the default leaderboard, a leaderboard of a chosen type, and changes to whether the
 * player's own details are shown. Each request posts to its own php endpoint, and each reply
 * handler broadcasts through the application facade only when the reply reports success, so failed
 * replies reach no listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralLeaderboardProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "GeneralLeaderboardProxy";

    public GeneralLeaderboardProxy()
        : base(NAME)
    {
    }

    public void GetDefaultLeaderboard()
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "LeaderboardService.getdefaultleaderboard");

        DServerConnection.instance.Post<DefaultLeaderboardVO>("api/leaderboard/getdefaultleaderboard.php", args, OnDefaultLeaderboardReceived);
    }
    void OnDefaultLeaderboardReceived(DefaultLeaderboardVO vo)
    {
        if(vo.success)
        {
            ApplicationFacade.Instance.SendNotification("module_general_leaderboard_response",vo);
        }
    }

    public void GetLeaderboard(int type)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "LeaderboardService.getleaderboard");
        // The numeric type is sent as its decimal string; the same type values are used by
        // SetShowMyDetails.
        args.Add("type", type.ToString());

        DServerConnection.instance.Post<LeaderboardUserVO>("api/leaderboard/getleaderboard.php", args, OnLeaderboardReceived);
    }
    void OnLeaderboardReceived(LeaderboardUserVO vo)
    {
        if (vo.success)
        {
            ApplicationFacade.Instance.SendNotification("module_general_leaderboard_sort_response", vo);
        }
    }

    public void SetShowMyDetails(int type, int canShowNow)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "LeaderboardService.setshowmydetails");
        args.Add("type", type.ToString());
        // canShowNow is passed through as its integer string; any meaning of its values is left to
        // the server.
        args.Add("canShowNow", canShowNow.ToString());

        DServerConnection.instance.Post<SetShowMyDetailsVO>("api/leaderboard/setshowmydetails.php", args, OnShowMyDetailsReceived);
    }
    public void OnShowMyDetailsReceived(SetShowMyDetailsVO vo)
    {
        if(vo.success)
        {
            ApplicationFacade.Instance.SendNotification("module_general_leaderboard_set_show_my_details_response", vo);
        }
    }
}
