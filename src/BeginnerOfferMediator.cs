using System.Collections.Generic;
using PureMVC.Interfaces;
using PrivetorLab.Core;

/**
 * The beginner offer (module_begginer_offer): the home screen's widget shows while loadInfo holds an offer
 * ("check_begginer_offer"), its click opens the offer, and closing it goes back. The buy opens the gem payment
 * screen, as the short-of-gems paths do (the offer's bonus comes with the gems bought).
 */
public class BeginnerOfferMediator : ModuleMediator, IActionHandler
{
	public new const string NAME = "BeginnerOfferMediator";

	private BeginnerOfferVO offer;

	public BeginnerOfferView beginnerOfferView { get { return ViewComponent as BeginnerOfferView; } }

	public BeginnerOfferMediator(BeginnerOfferView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return NameHelper.module_begginer_offer;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("check_begginer_offer");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "check_begginer_offer":
				offer = notification.Body as BeginnerOfferVO;
				BeginnerHomeWidget widget = MainContainer._instance.homePanel.bgwdt;
				widget.actionHandler = this;
				widget.gameObject.SetActive(offer != null);
				break;
		}
	}

	public void handleAction(string type, object data = null, object sender = null)
	{
		switch (type)
		{
			case BeginnerHomeWidget.ITEM_CLICK:
				Push(false);
				beginnerOfferView.setContent(offer);
				break;
			case BeginnerOfferView.AC_BUY:
				SendNotification("module_buy_gems");
				break;
			case BeginnerOfferView.AC_CLOSE:
				Pop();
				break;
		}
	}
}
