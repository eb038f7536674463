/*
 * Loads the home screen info from the server and passes it on. The reply is stored, the quest lock
 * mask and region go to PlayerInfoProxy, the pumpkin cost item goes to HalloweenProxy, and
 * loadInfoOk is raised last. The proxy also fetches and claims the subscription pack, forwarding
 * each reply as a notification.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Boomlagoon.JSON;
using System.Collections.Generic;
using PureMVC.Asyncs;
using PureMVC.Core;
using UnityEngine;

public class HomeProxy : Proxy
{
	public new const string NAME = "HomeProxy";
	public BeginnerOfferVO beginnerVO;
    public LoadInfoVO loadInfoVO;

    /// <summary>
    /// checkList is sent as 1 until FTE stage 0 is complete, and forceload turns it back on for one
    /// more request; isFirstLoad makes only the first request send firstLoad 1.
    /// </summary>
    private bool checkList = true;
    private bool isFirstLoad = true;

    public HomeProxy () : base (NAME)
    {
		
    }
	
    public void loadInfo (bool forceload = false)
    {

        if (forceload)
        {
            checkList = true;
        }
        Dictionary<string, string> fields = new Dictionary<string, string>();        
        fields.Add("action", "UserService.loadInfo");
        fields.Add("checkList", checkList ? "1" : "0");
        fields.Add("firstLoad", isFirstLoad ? "1" : "0");
        if (isFirstLoad)
        {
            isFirstLoad = false;
        } 


        // The flag is cleared after it is already in the form, so the change applies to the next
        // request, not this one.
        if (FTEProxy.IsStageComplete(0))
        {
            checkList = false;
        }
        if (ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<LoadInfoVO>("api/user/loadinfo.php", fields, complteHandler, null);
        }
        else
        {
            DServerConnection.instance.Post<LoadInfoVO>("gateway.php", fields, complteHandler, null); 
        }
    }
	#region 主城载入的保证

    private void complteHandler(LoadInfoVO vo)
	{
		loadInfoVO = vo;
		beginnerVO = vo.beginOffer;
		PlayerInfoProxy proxy = Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
		if (proxy != null)
		{
			// The mask always holds bits 1 and 2 and gains bit 4 when quest mode is locked, giving
			// 3 or 7.
			int mask = 3;   //1: tempMask  2:permanentMask
			if (vo.QuestModeLockedFlag == 1)
			{
				mask |= 4;  
			}

			proxy.UpdateQuestModeLockedFlag(mask);
			proxy.SetCurRegion(vo.cur_region);
		}

		// Records the local time since startup at the moment the reply arrives.
		vo.fixTime = Time.realtimeSinceStartup;

		if (vo.halloweenEvent != null)
		{
			SetHalloweenPumpkinCost(vo.halloweenEvent);
		}
		SendNotification("loadInfoOk", vo);

	}

    /// <summary>
    /// HalloweenProxy must already be registered; otherwise the cast yields null and the assignment
    /// throws.
    /// </summary>
    private void SetHalloweenPumpkinCost(HomePanelVO.HalloweenEventVO halloweenVO)
    {             
        (Facade.RetrieveProxy("HalloweenProxy") as HalloweenProxy).CostItemId = halloweenVO.costItem;
    }

    #endregion

    #region 订阅礼包
    public void GetSubscriptionPack()
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "SubscriptionPackService.get");
        DServerConnection.instance.Post<HomePanelVO.SubPackInfoVO>("gateway.php", fields, GetSubscriptionPackHandler, null);
    }
    /// <summary>
    /// Subscription replies are forwarded without a success check.
    /// </summary>
    private void GetSubscriptionPackHandler(HomePanelVO.SubPackInfoVO vo)
    {
        SendNotification("get_subscription_pack_info",vo);
    }

    public void ClaimSubscriptionPack(int packId)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "SubscriptionPackService.claim");
        fields.Add("packId", packId.ToString());
        DServerConnection.instance.Post<HomePanelVO.SubpackClaimVO>("gateway.php", fields, ClaimSubscriptionPackHandler, null);
    }
    private void ClaimSubscriptionPackHandler(HomePanelVO.SubpackClaimVO claimVO)
    {
        SendNotification("claim_subscription_pack", claimVO);
    }
    #endregion
}
