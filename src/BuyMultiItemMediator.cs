using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * The buy-multiple-items dialog over the current screen: show_buy_multi_item (a BuyMultiItemMessageVO)
 * opens it; the view buys (ItemProxy.BuyItems, or the sender's buyEvent) and closes itself.
 */
public class BuyMultiItemMediator : Mediator
{
	public new const string NAME = "BuyMultiItemMediator";

	public BuyMultiItemView buyMultiItemView { get { return ViewComponent as BuyMultiItemView; } }

	public BuyMultiItemMediator(BuyMultiItemView view) : base(NAME, view)
	{
		view.closeHandler += delegate
		{
			buyMultiItemView.gameObject.SetActive(false);
		};
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NotifyConst.SHOW_BUY_MULTI_ITEM);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			case NotifyConst.SHOW_BUY_MULTI_ITEM:
				buyMultiItemView.gameObject.SetActive(true);
				buyMultiItemView.SetContent(notification.Body as BuyMultiItemMessageVO);
				break;
		}
	}
}
