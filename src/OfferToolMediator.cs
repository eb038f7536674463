using System.Collections.Generic;
using PureMVC.Interfaces;
using PrivetorLab.Core;

/**
 * The offer tool (module_offertool, from the home button chain's offer button): asks for the offers,
 * flies the view in with them, and flies it out again when closed. The store's price of the shown offer
 * comes with the payouts; its buy goes to the store as the payment screen's does.
 */
public class OfferToolMediator : ModuleMediator, IActionHandler
{
	public new const string NAME = "OfferToolMediator";

	public OfferToolView offerToolView { get { return ViewComponent as OfferToolView; } }

	public OfferToolMediator(OfferToolView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return NameHelper.module_offertool;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("notification_click_chain_button_offer");
		list.Add(NameHelper.module_offertool);
		list.Add("notification_offer_update_price");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "notification_click_chain_button_offer":
				OfferToolProxy proxy = Facade.RetrieveProxy(OfferToolProxy.NAME) as OfferToolProxy;
				proxy.GetNewOfferToolInfo();
				break;
			case NameHelper.module_offertool:
				MultiOfferToolVO vo = notification.Body as MultiOfferToolVO;
				if (vo == null || vo.offers == null || vo.offers.Length == 0)
				{
					return;
				}
				Push(false);
				offerToolView.setContent(vo);
				offerToolView.BeginAnimation();
				// the payouts and the store's products, for the offer's package and price (StoreKitListener then updates the price)
				PaymentProxy paymentProxy = Facade.RetrieveProxy(PaymentProxy.NAME) as PaymentProxy;
				paymentProxy.Payouts(paymentProxy.InitProducts);
				break;
			case "notification_offer_update_price":
				offerToolView.UpdatePrice();
				break;
		}
	}

	public void handleAction(string type, object data = null, object sender = null)
	{
		switch (type)
		{
			case OfferToolView.OT_CLOSE:
				offerToolView.BeginReverseAnimation();
				break;
			case "animReverseEnd":
				Pop();
				break;
			case "":
				PaymentPanelMediator payment = Facade.RetrieveMediator(PaymentPanelMediator.NAME) as PaymentPanelMediator;
				payment.OnBuyByPayout(offerToolView.currentPayout);
				break;
		}
	}
}
