using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * Shows a card's full detail (body of "module_card_detail": DeckItemVO), sent by a tap on the big
 * card of the card browser, an evolve result, a friend reward or a tutorial reward; a tap closes it.
 */
public class CardDetailMediator : ModuleMediator
{
	public new const string NAME = "CardDetailMediator";

	public CardDetailMediator(CardDetailView view) : base(NAME, view)
	{
		view.onClick += () =>
		{
			Pop(true);
		};
	}

	public CardDetailView innerView
	{
		get { return ViewComponent as CardDetailView; }
	}

	public override string GetModuleName()
	{
		return "module_card_detail";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_card_detail");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		if (notification.Name != "module_card_detail")
		{
			return;
		}
		if (!isActive)
		{
			Push(false);
		}
		innerView.SetContent(notification.Body as DeckItemVO);
	}
}
