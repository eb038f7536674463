/*
 * Opens the monthly card module when its own module name arrives as a notification, and turns the
 * view's three button actions into calls. Collect asks PlayerInfoProxy for today's gems, buy more
 * goes to PaymentProxy.Payouts, and close pops the module. The view is filled only from
 * PlayerInfoProxy's days left, seconds to the next collect and can-buy flag. This happens when the
 * module opens, and again when the collect answer arrives while the module is active.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The monthly card (module_monthly_card, from the home's monthly card icon): collects today's gems
 * (PlayerInfoProxy.ColloctGemsByMonthVIP, answered by MonthCard_Colloect_Finish) or buys the card
 * again in the payment screen (PaymentProxy.Payouts).
 */
public class MonthlyCardMediator : GameModuleMediator
{
	public new const string NAME = "MonthlyCardMediator";

	public MonthlyCardView monthlyCardView { get { return ViewComponent as MonthlyCardView; } }

	public MonthlyCardMediator(MonthlyCardView view) : base(NAME, view)
	{
		// The view sends its button actions to this mediator's handleAction, so this must be set
		// before any click.
		view.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return NameHelper.module_monthly_card;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_monthly_card);
		list.Add("MonthCard_Colloect_Finish");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_monthly_card:
				Push(false);
				UpdateView();
				break;
			case "MonthCard_Colloect_Finish":
				// Only a shown module is redrawn; a closed one reads fresh values from
				// PlayerInfoProxy when it next opens.
				if (isActive)
				{
					UpdateView();
				}
				break;
		}
	}

	private void UpdateView()
	{
		PlayerInfoProxy proxy = PlayerInfoProxy.Instance();
		monthlyCardView.SetContent(proxy.DaysLeftByMonthVIP(), proxy.SecondsLeftByMonthVIPCollect(), proxy.CanBuyMonthVIP());
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case MonthlyCardConstants.ACTION_COLLECT:
				PlayerInfoProxy.Instance().ColloctGemsByMonthVIP();
				break;
			case MonthlyCardConstants.ACTION_BUY_MORE:
				PaymentProxy paymentProxy = Facade.RetrieveProxy(PaymentProxy.NAME) as PaymentProxy;
				paymentProxy.Payouts(null);
				break;
			case MonthlyCardConstants.ACTION_CLOSE:
				Pop(true);
				break;
		}
	}
}
