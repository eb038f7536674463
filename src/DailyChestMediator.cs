using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PrivetorLab.Core;

/**
 * The daily chests, over the current screen: get_daily_chest_info with no body (a side bar or event
 * link) loads them, with DailyChestProxy's DailyChestVO shows them; today's chest is claimed
 * (daily_chest_claim_chest: its rewards are shown, the row reloaded) and the row refreshed by the proxy.
 */
public class DailyChestMediator : Mediator, IActionHandler
{
	public new const string NAME = "DailyChestMediator";

	private DailyChest.DailyChestVO chestVO;

	public DailyChestView dailyChestView { get { return ViewComponent as DailyChestView; } }

	private DailyChestProxy proxy { get { return Facade.RetrieveProxy(DailyChestProxy.NAME) as DailyChestProxy; } }

	public DailyChestMediator(DailyChestView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("get_daily_chest_info");
		list.Add("daily_chest_claim_chest");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			case "get_daily_chest_info":
				if (notification.Body == null)
				{
					proxy.GetInfo();
					break;
				}
				chestVO = notification.Body as DailyChest.DailyChestVO;
				dailyChestView.gameObject.SetActive(true);
				dailyChestView.SetContent(chestVO);
				break;
			case "daily_chest_claim_chest":
				DailyChest.ClaimVO claim = notification.Body as DailyChest.ClaimVO;
				SendNotification("show_anniversary_gift_view", new GiftVO(claim.rewards));
				proxy.GetInfo();
				break;
		}
	}

	public void handleAction(string action, object data = null, object sender = null)
	{
		switch (action)
		{
			case "dc_claim":
				proxy.ClaimChest(chestVO.todayId);
				break;
			case "dc_refresh":
				proxy.Refresh();
				break;
			case "dc_close":
				dailyChestView.gameObject.SetActive(false);
				break;
		}
	}
}
