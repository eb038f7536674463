/*
 * Wraps the auction server calls. Each public method builds a parameter dictionary whose "action"
 * names the service method, posts it to that call's own PHP endpoint through DServerConnection,
 * and registers a private handler. Each handler only forwards the typed response as a PureMVC
 * notification, so views react to the notification rather than to the call. No state is kept
 * between calls, so requests can be made in any order.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;

public class AuctionProxy : Proxy
{
    /// <summary>
    /// The new modifier hides the NAME inherited from Proxy; it matches the name passed to the base
    /// constructor.
    /// </summary>
    public new const string NAME = "AuctionProxy";

    public AuctionProxy() : base("AuctionProxy") { }

    public void GetAuction()
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "AuctionService.getAuction");
        DServerConnection.instance.Post<GetAuctionVO>("api/auction/getauction.php", _params, OnGetAuction, null);
    }

    private void OnGetAuction(GetAuctionVO vo)
    {
        SendNotification("module_auction_push", vo);
    }

    public void GetAuctionCard(int id)
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "AuctionService.getAuctionCard");
        _params.Add("id", id.ToString());
        // Of the requests in this class, only the card lookup carries the ignoreRetry flag to the
        // connection layer.
        _params.Add("ignoreRetry", "true");
        DServerConnection.instance.Post<GetAuctionCardVO>("api/auction/getauctioncard.php", _params, OnGetAuctionCard, null);
    }

    private void OnGetAuctionCard(GetAuctionCardVO vo)
    {
        SendNotification("module_auction_get_card", vo);
    }

    public void Bid(int id, int gems)
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "AuctionService.bid");
        _params.Add("id", id.ToString());
        // Ids and gem amounts go out as decimal text, e.g. id 12 and gems 300 become "12" and
        // "300"; no range check is made here.
        _params.Add("gems", gems.ToString());
        DServerConnection.instance.Post<AuctionBidVO>("api/auction/bid.php", _params, OnBid, null);
    }

    private void OnBid(AuctionBidVO vo)
    {
        SendNotification("module_auction_bid", vo);
    }

    public void ClaimReward()
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "AuctionService.claimReward");
        DServerConnection.instance.Post<ClaimAuctionRewardVO>("api/auction/claimreward.php", _params, OnClaimReward, null);
    }

    private void OnClaimReward(ClaimAuctionRewardVO vo)
    {
        SendNotification("module_auction_claim_reward", vo);
    }

    public void GetRewards()
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "AuctionService.getRewards");
        DServerConnection.instance.Post<AuctionRewardsVO>("api/auction/getrewards.php", _params, OnGetRewards, null);
    }

    private void OnGetRewards(AuctionRewardsVO vo)
    {
        SendNotification("module_auction_rewards_rep", vo);
    }

    public void GetHistory()
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "AuctionService.getHistory");
        DServerConnection.instance.Post<AuctionHistoryVO>("api/auction/gethistory.php", _params, OnGetHistory, null);
    }

    private void OnGetHistory(AuctionHistoryVO vo)
    {
        SendNotification("module_auction_history_rep", vo);
    }
}
