/*
 * Sends daily quest requests to one PHP endpoint per action and hands the results to the UI. Info
 * replies go straight to MainContainer.ShowDailyQuest, while claim and refresh replies are
 * broadcast as notifications.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * Daily Quest
 */
public class DailyQuestProxy : Proxy
{
    public new const string NAME = "DailyQuestProxy";

    public DailyQuestProxy() : base(NAME) { }
	
	public void GetDailyQuestInfo()
	{
		GetDailyQuestInfoOnlyData<DailyQuestVO>(GetDailyQuestInfoCompleteHandler);
	}

	/// <summary>
	/// The caller picks the reply type and callback for the same getinfo request, which skips
	/// ShowDailyQuest.
	/// </summary>
	public void GetDailyQuestInfoOnlyData<T>(CompleteCallBack<T> callback)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "DailyService.getinfo");
		DServerConnection.instance.Post<T>("api/daily/getinfo.php", dic, callback);
	}
	
	void GetDailyQuestInfoCompleteHandler(DailyQuestVO vo)
	{
		MainContainer._instance.ShowDailyQuest(vo);
	}
	
	/// <summary>
	/// Claim and refresh send the quest index as a string and share the DailyQuestClaimRefreshVO
	/// reply type.
	/// </summary>
	public void ClaimDailyQuest(int index)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "DailyService.claim");
		dic.Add("index", index.ToString());
		DServerConnection.instance.Post<DailyQuestClaimRefreshVO>("api/daily/claim.php", dic,  ClaimDailyQuestCompleteHandler);
	}
	
	void ClaimDailyQuestCompleteHandler(DailyQuestClaimRefreshVO vo)
	{
		SendNotification("notification_daily_quest_claim_reply", vo);
	}
	
	public void RefreshDailyQuest(int index)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "DailyService.refresh");
		dic.Add("index", index.ToString());
		DServerConnection.instance.Post<DailyQuestClaimRefreshVO>("api/daily/refresh.php", dic, RefreshDailyQuestCompleteHandler);
	}
	
	void RefreshDailyQuestCompleteHandler(DailyQuestClaimRefreshVO vo)
	{
		SendNotification("notification_daily_quest_refresh_reply", vo);
	}
}
