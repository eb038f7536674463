/*
 * Loads the player's gift box and claims one gift or all gifts through gateway.php calls. Loading
 * broadcasts the box contents, while both claim calls share one handler and one result
 * notification, so listeners cannot tell a single claim from a claim-all by the notification
 * alone.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
using System;

using ICallBack = PrivetorLab.Net.CompleteCallBack<System.Object>;
using CallBack = PrivetorLab.Net.CompleteCallBack<GiftBoxVO>;

using PrivetorLab.Net;

public class GiftBoxProxy : Proxy
{
    public new const string NAME = "GiftBoxProxy";

    public GiftBoxProxy()
        : base(NAME)
    {
    }

    public void GetGiftBox()
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "GiftBoxService.getGifts");
        DServerConnection.instance.Post<GiftBoxVO>("gateway.php", args, OnReceiveGiftBox);
    }

    public void OnReceiveGiftBox(GiftBoxVO boxVO)
    {
        SendNotification("module_gift_box", boxVO);
    }
    
    /*---------------------------------------------------------------------
     * Claim Item
     *---------------------------------------------------------------------*/
    public void ClaimItem(int id)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "GiftBoxService.receiveGift");
        // The gift id travels under the key "giftGid" as its decimal string.
        args.Add("giftGid", id.ToString());
        DServerConnection.instance.Post<GiftBoxResultVO>("gateway.php", args, OnClaimCallBack);
    }

    public void ClaimAllItem()
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "GiftBoxService.receiveAllGifts");
        DServerConnection.instance.Post<GiftBoxResultVO>("gateway.php", args, OnClaimCallBack);
    }

    /// <summary>
    /// Public and shared by ClaimItem and ClaimAllItem; it forwards the result without checking
    /// success, so listeners must inspect it.
    /// </summary>
    public void OnClaimCallBack(GiftBoxResultVO result)
    {
        SendNotification("module_gift_box_result", result);
    }
}
