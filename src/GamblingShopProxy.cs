/*
 * Posts pirate boat shop requests (load, refresh and buy) to their own endpoints and routes all
 * three replies through one handler. That handler calls FixData on the reply, broadcasts the shop
 * state, and also broadcasts any cards the reply returned, so a purchase both updates the shop
 * view and announces new cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamblingShopProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "GamblingShopProxy";

    public GamblingShopProxy()
        : base(NAME)
    {
    }

    public void RequestGamblingShop()
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "PirateboatService.getPirateInfo");

        DServerConnection.instance.Post<GamblingShopVO>("api/pirateboat/pirate.php", args, OnReponseGamblingShop);
    }

    public void RefreshGamblingShop()
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "PirateboatService.refreshPirateInfo");

        DServerConnection.instance.Post<GamblingShopVO>("api/pirateboat/refresh.php", args, OnReponseGamblingShop);
    }

    public void Buy(int id)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "PirateboatService.buy");
        // The item id is sent as its decimal string.
        args.Add("id", id.ToString());

        DServerConnection.instance.Post<GamblingShopVO>("api/pirateboat/buy.php", args, OnReponseGamblingShop);
    }

    void OnReponseGamblingShop(GamblingShopVO vo)
    {
        vo.FixData();
        SendNotification("module_gambling_shop", vo);

        // The second notification is skipped when results is null or empty, so loading or
        // refreshing the shop, which may return no results, does not announce new cards.
        if (vo.results != null && vo.results.Length > 0)
        {
            SendNotification("module_get_new_card", vo.results);
        }
    }


}
