/*
 * Calls the daily chest service through gateway.php and forwards replies as PureMVC notifications
 * with the server_response type. GetInfo and GotoDay share GetInfoHandler, which shifts todayId
 * before broadcasting. Refresh waits for the server and then calls GetInfo again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class DailyChestProxy : Proxy
{
    public new const string NAME = "daily_chest_proxy";

    public DailyChestProxy() : base(NAME) { }

    public void GetInfo()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "DailyChestService.getInfo");
		DServerConnection.instance.Post<DailyChest.DailyChestVO>("gateway.php", dic, GetInfoHandler);
    }
	private void GetInfoHandler(DailyChest.DailyChestVO dailyChestVO)
	{
		if( dailyChestVO == null ){
			// This throw happens inside doCallBack, where it is caught, logged and reported with
			// code 102, so no notification is sent.
			throw new ArgumentNullException();
		}
		// Listeners see the server's todayId minus one; for example, 3 arrives as 2.
		dailyChestVO.todayId--;
		
		SendNotification("get_daily_chest_info", dailyChestVO, "server_response");
	}

	public void ClaimChest(int days)
	{
		// The offset is sent one higher than given, so days 4 sends testOffset "5". GotoDay adds
		// one in the same way.
		days++;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "DailyChestService.claim");
		dic.Add("testOffset", days.ToString());
		DServerConnection.instance.Post<DailyChest.ClaimVO>("gateway.php", dic, ClaimChestHandler);
	}
	
	public void ClaimChestHandler(DailyChest.ClaimVO vo)
	{
		SendNotification("daily_chest_claim_chest", vo, "server_response");
	}

	public void GotoDay(int day)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "DailyChestService.getInfo");
		dic.Add("testOffset", (day + 1).ToString());
		DServerConnection.instance.Post<DailyChest.DailyChestVO>("gateway.php", dic, GetInfoHandler);
	}

	public void Refresh()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "DailyChestService.refresh");
		DServerConnection.instance.Post<BaseVO>("gateway.php", dic, delegate(BaseVO vo) {
			GetInfo();
		});
	}
}
