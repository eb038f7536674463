using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The gacha screen (module_gacha: bodiless from the side bar, it loads the gachas; with the GachaListVO
 * of GachaProxy.GetGacha, it shows them): a box gacha's
 * summon opens its box (BoxGachaMediator), another's draws (GachaProxy.DoGacha), a targetable gacha's target button opens the target
 * gacha screen, whose choice comes back with notification_confirm_target_gacha_card; the recent button shows the recent summons.
 */
public class GachaPanelMediator : GameModuleMediator
{
	public new const string NAME = "GachaPanelMediator";

	private GachaListVO gachaList;

	public GachaPanelView gachaPanelView { get { return ViewComponent as GachaPanelView; } }

	public GachaPanelMediator(GachaPanelView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return NameHelper.module_gacha;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_gacha);
		list.Add("notification_confirm_target_gacha_card");
		list.Add("gacha_summon_history_reply");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_gacha:
				GachaProxy proxy = Facade.RetrieveProxy(GachaProxy.NAME) as GachaProxy;
				if (notification.Body == null)
				{
					// the side bar's gacha button: load the gachas first
					proxy.GetGacha(null);
					break;
				}
				GachaItemVO current = proxy.resetPosition ? null : gachaPanelView.CurrentGacha;
				proxy.resetPosition = false;
				gachaList = notification.Body as GachaListVO;
				if (!isActive)
				{
					Push(false);
				}
				gachaPanelView.SetContent(gachaList, current != null ? current.gachaId : null);
				break;
			case "notification_confirm_target_gacha_card":
				TargetGachaMarkedVO marked = notification.Body as TargetGachaMarkedVO;
				if (gachaList != null)
				{
					foreach (GachaItemVO item in gachaList.gachas)
					{
						if (item.gachaId == marked.gachaId)
						{
							item.targetCardVO = marked.targetCardVO;
						}
					}
					gachaPanelView.SetContent(gachaList, marked.gachaId);
				}
				break;
			case "gacha_summon_history_reply":
				gachaPanelView.ShowRecent(notification.Body as GachaEventsVO);
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		GachaItemVO item = data as GachaItemVO;
		switch (action)
		{
			case "gacha_summon":
				if (item.finalDeck != null)
				{
					BoxGachaRewardVO reward = new BoxGachaRewardVO();
					reward.finalDeck = item.finalDeck;
					reward.gachaItem = item;
					SendNotification(Notifications.SHOW_BOXGACHA_DIALOG, reward);
				}
				else
				{
					(Facade.RetrieveProxy(GachaProxy.NAME) as GachaProxy).DoGacha(item);
				}
				break;
			case "gacha_target":
				SendNotification(NameHelper.module_moudle_target_gacha, item);
				break;
			case "gacha_recent":
				(Facade.RetrieveProxy(GachaProxy.NAME) as GachaProxy).GetSummonHistory();
				break;
		}
	}
}
