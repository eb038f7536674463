using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The pirate boat (gambling) shop: module_gambling_shop with no body loads it, with the GamblingShopVO
 * of GamblingShopProxy's answers shows it; a lot is bought, or the stock refreshed, by the proxy
 * (the cards won show via module_get_new_card).
 */
public class GamblingShopMediator : GameModuleMediator
{
	public new const string NAME = "GamblingShopMediator";

	public GamblingShopView gamblingShopView { get { return ViewComponent as GamblingShopView; } }

	private GamblingShopProxy proxy { get { return Facade.RetrieveProxy(GamblingShopProxy.NAME) as GamblingShopProxy; } }

	public GamblingShopMediator(GamblingShopView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return NameHelper.module_gambling_shop;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_gambling_shop);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_gambling_shop:
				GamblingShopVO vo = notification.Body as GamblingShopVO;
				if (vo == null)
				{
					proxy.RequestGamblingShop();
					break;
				}
				if (!isActive)
				{
					Push(false);
				}
				gamblingShopView.SetContent(vo);
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "gs_buy":
				proxy.Buy((data as GamblingShopItemVO).id);
				break;
			case "gs_refresh":
				proxy.RefreshGamblingShop();
				break;
		}
	}
}
