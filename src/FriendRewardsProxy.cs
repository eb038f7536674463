/*
 * Wraps the invite-reward server calls: fetching reward info, collecting a reward and confirming
 * an inviter code, each turning its reply into a notification. FR_SERVICE_POST picks dedicated PHP
 * endpoints over gateway.php for these three calls. A separate share log is posted without a reply
 * handler.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class FriendRewardsProxy : Proxy
{
    public const string NAME = "FriendRewardsProxy";
    /// <summary>
    /// Static, so it switches the endpoint for every instance and for all three reward calls at
    /// once.
    /// </summary>
    public static bool FR_SERVICE_POST = true;

	public FriendRewardsProxy() : base("FriendRewardsProxy")
	{
	}

    /// <summary>
    /// Copied onto each info reply so listeners know whether to show the invite view; the
    /// parameterless overload leaves it unchanged, so the last value set persists.
    /// </summary>
    private bool bShowInvite = false;

    public void GetFriendRewardsInfo(bool bshowinvite)
    {
        bShowInvite = bshowinvite;
        GetFriendRewardsInfo();
    }

    public void GetFriendRewardsInfo()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "FriendService.getInviteReward");

        if (FR_SERVICE_POST)
        {
            DServerConnection.instance.Post<FriendRewardsVO>("api/friend/getinvitereward.php", param, GetFriendRewardsInfoCompleteHandler);
        }
        else
        {
            DServerConnection.instance.Post<FriendRewardsVO>("gateway.php", param, GetFriendRewardsInfoCompleteHandler);
        }
        
    }

    private void GetFriendRewardsInfoCompleteHandler(FriendRewardsVO vo)
    {
        // Tags the reply with the flag stored at request time before notifying.
        vo.bShowInvite = bShowInvite;
        SendNotification("notification_friend_rewards_infos", vo);
    }

    public void CollectRewards(int collectId)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "FriendService.collectReward");
        param.Add("id", collectId.ToString());
        
        if(FR_SERVICE_POST)
        {
            DServerConnection.instance.Post<FriendRewardsCollectResultVO>("api/friend/collectreward.php", param, CollectRewardsRCompleteHandler);
        }
        else
        {
            DServerConnection.instance.Post<FriendRewardsCollectResultVO>("gateway.php", param, CollectRewardsRCompleteHandler);
        }
        
    }

    /// <summary>
    /// Two private overloads share this name; C# picks one by the reply VO type, so collect replies
    /// come here.
    /// </summary>
    private void CollectRewardsRCompleteHandler(FriendRewardsCollectResultVO vo)
    {
        SendNotification("notification_friend_rewards_collect_ok", vo);    
    }

    public void DoConfirmInviterFriendCode(string invitercode)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "FriendService.confirmCode");
        param.Add("code", invitercode);
        
        if(FR_SERVICE_POST)
        {
            // The FriendRewardsConfirmResultVO type routes this reply to the overload that sends
            // the confirm notification.
            DServerConnection.instance.Post<FriendRewardsConfirmResultVO>("api/friend/confirmcode.php", param, CollectRewardsRCompleteHandler);
        }
        else
        {
            DServerConnection.instance.Post<FriendRewardsConfirmResultVO>("gateway.php", param, CollectRewardsRCompleteHandler);
        }
        
    }

    private void CollectRewardsRCompleteHandler(FriendRewardsConfirmResultVO vo)
    {
        SendNotification("notification_friend_rewards_confirm_ok", vo);
    }
    
    public void SendFacebookShareBi()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "BIService.shareInviteCode");

        // No callback is passed, so the reply is not handled.
        DServerConnection.instance.Post<FriendRewardsConfirmResultVO>("gateway.php", param, null);
    }
}
