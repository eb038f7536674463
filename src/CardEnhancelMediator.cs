/*
 * Drives the enhance module. Opening it asks MergeProxy for the enhance cards, and the reply
 * pushes the module once and rebuilds EnhanceView from scratch. Later notifications go to the
 * view: save_merge records the card to animate and saves the view's content, and enhanceCardReply
 * passes the result on. Returning from another module either replays the side bar click or lets
 * the view refresh.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The enhance screen: sacrifice cards feed a base card's exp for gold (EnhanceView). The result
 * shows in CardMergeResultMediator, which hears "enhanceCardReply" too. An auto evolve set up in
 * the view (EnhanceView.AutoEvolveCards) goes out as MergeProxy.MulitEvolve.
 */
public class CardEnhancelMediator : GameModuleMediator
{
	public new const string NAME = "CardEnhancelMediator";

	public CardEnhancelMediator(EnhanceView view) : base(NAME, view)
	{
		// The view's auto evolve button is the only input this mediator takes from the view
		// directly.
		view.OnAutoEvolveClick += OnAutoEvolveClick;
	}

	public EnhanceView enhanceView
	{
		get { return ViewComponent as EnhanceView; }
	}

	public MergeProxy mergeProxy
	{
		get { return Facade.RetrieveProxy(MergeProxy.NAME) as MergeProxy; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_card_enhance;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_card_enhance);
		list.Add("getEnhanceCardReply");
		list.Add("save_merge");
		list.Add("enhanceCardReply");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_card_enhance:
				mergeProxy.GetEnhanceCards();
				break;
			case "getEnhanceCardReply":
				if (!isActive)
				{
					Push(false);
				}
				// Clear comes before SetContent so the view is rebuilt from the new cards, not
				// layered over old ones.
				enhanceView.Clear();
				enhanceView.SetContent();
				break;
			case "save_merge":
				// Ignored while another module is showing, so only the visible enhance screen
				// saves its merge.
				if (isActive)
				{
					// One of the chosen sacrifices is stored in CardMergeResultMediator.animCard
					// before the view saves its content.
					CardMergeResultMediator.animCard = enhanceView.GetASacrifice();
					enhanceView.SaveContent();
				}
				break;
			case "enhanceCardReply":
				enhanceView.OnEnhanceFinishedReply(notification.Body as EnhanceResultVO);
				break;
		}
	}

	/** the auto evolve's cards, sacrifices and bonus cards go to the server by their gids */
	private void OnAutoEvolveClick(DeckItemVO[] cards, DeckItemVO[] goldenArse, DeckItemVO[] sacrifices)
	{
		// For an auto evolve, the animated card is the view's base card instead of a sacrifice.
		CardMergeResultMediator.animCard = enhanceView.BaseCard.GetData();
		// The proxy takes sacrifices before bonus cards, the reverse of this handler's parameter
		// order.
		mergeProxy.MulitEvolve(GetGids(cards), GetGids(sacrifices), GetGids(goldenArse));
	}

	/// <summary>
	/// Turns cards into gids, keeping order and skipping null entries. For example, gid 7, null,
	/// gid 9 gives [7, 9]. A null array gives null, not an empty array.
	/// </summary>
	private static int[] GetGids(DeckItemVO[] cards)
	{
		if (cards == null)
		{
			return null;
		}
		List<int> gids = new List<int>();
		foreach (DeckItemVO card in cards)
		{
			if (card != null)
			{
				gids.Add(card.gid);
			}
		}
		return gids.ToArray();
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		// The enhance screen uses the deck background each time it comes to the front.
		MainContainer.SetBackground("bg/bg_deck");
	}

	public override void OnModuleReturned(string lastModule)
	{
		base.OnModuleReturned(lastModule);
		// After an inventory collect, the module is opened again through the side bar, and the
		// flag is cleared so this happens only once. Otherwise the view refreshes itself for this
		// module.
		if (ItemProxy.INVENTORY_COLLETED)
		{
			SendNotification("sideBarClick", NameHelper.module_card_enhance);
			ItemProxy.INVENTORY_COLLETED = false;
		}
		else
		{
			enhanceView.OnMediatorReturn(NameHelper.module_card_enhance);
		}
	}
}
