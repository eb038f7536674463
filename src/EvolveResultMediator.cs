using System.Collections.Generic;
using PureMVC.Interfaces;
using PrivetorLab.Core;

/**
 * Shows the result of a card evolve: the cards used and the new card, with the upgrade animation on top.
 * Body of its module notification: DeckItemVO[] { first card, second card (null for a foil), new card }.
 */
public class EvolveResultMediator : ModuleMediator, IActionHandler
{
	public new const string NAME = "evolve_result_mediator";

	public EvolveResultMediator(EvolveResultView view) : this(NAME, view)
	{
	}

	public EvolveResultMediator(string name, EvolveResultView view) : base(name, view)
	{
		view.actionHandler = this;
	}

	public EvolveResultView resultView
	{
		get { return ViewComponent as EvolveResultView; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_evolve_result;
	}

	/** the module that plays the animation over the result */
	public virtual string GetAnimModule()
	{
		return "module_upgrade_card_anim";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(GetModuleName());
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		if (notification.Name != GetModuleName())
		{
			return;
		}
		DeckItemVO[] cards = notification.Body as DeckItemVO[];
		if (cards == null || cards.Length < 3 || cards[0] == null || cards[2] == null)
		{
			return;
		}
		if (!isActive)
		{
			Push(false);
		}
		bool isFoil = cards[1] == null;
		resultView.showCards(cards[0], cards[1], cards[2], "", isFoil);
		SendNotification(GetAnimModule(), cards);
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
	}

	public void handleAction(string action, object data = null, object sender = null)
	{
		switch (action)
		{
			case EvolveResultView.AC_CLOSE:
				Pop(true);
				break;
			case EvolveResultView.AC_DETAIL:
				SendNotification("module_card_detail", data);
				break;
		}
	}
}
