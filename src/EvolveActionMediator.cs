/*
 * Runs the evolve screen. Opening the module fetches the deck, and the deck reply fills the picker
 * and empties both slots. Card clicks move cards between the picker and the father and mother
 * slots, and the evolve notification sends both slots' gids to EvolveProxy. isRequesting blocks a
 * second evolve until "evolv_action_reply" arrives. A successful reply clears the slots, puts the
 * new card into the picker and opens the result module with father, mother and new card.
 * UpdateCards runs after every slot change, so the cost, the preview and the side bar's grey state
 * follow the slots.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The evolve screen: two cards (father and mother) dragged from the picker are evolved into a new
 * card by the side bar's evolve button; the result shows in EvolveResultMediator.
 */
public class EvolveActionMediator : GameModuleMediator
{
	public new const string NAME = "EvolveActionMediator";

	public EvolveActionMediator(EvolveActionView view) : base(NAME, view)
	{
		// Clicks on the view and on both slots all come back to this mediator's handleAction.
		view.actionHandler = this;
		view.ec_far.actionHandler = this;
		view.ec_mom.actionHandler = this;
	}

	public EvolveActionView actionView
	{
		get { return ViewComponent as EvolveActionView; }
	}

	public DeckProxy deckProxy
	{
		get { return Facade.RetrieveProxy("DeckProxy") as DeckProxy; }
	}

	public EvolveProxy evolveProxy
	{
		get { return Facade.RetrieveProxy("EvolveProxy") as EvolveProxy; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_evolve_evolve;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_evolve_evolve);
		list.Add("evolve_evolve_get_deck_ok");
		list.Add("module_evolve_ac_evolve");
		list.Add("evolv_action_reply");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_evolve_evolve:
				// The deck arrives later as "evolve_evolve_get_deck_ok", and nothing is filled in
				// until then.
				deckProxy.GetDeck("evolve_evolve_get_deck_ok", string.Empty, string.Empty);
				break;
			case "evolve_evolve_get_deck_ok":
				// The module is pushed only when it is not showing; a deck reply while it is
				// active just refreshes it.
				if (!isActive)
				{
					Push(false);
				}
				GetCardsVO vo = notification.Body as GetCardsVO;
				// Player info from the reply is used when present, else the cached inforProxy
				// data.
				actionView.setData(vo.playerInfo != null ? vo.playerInfo : inforProxy.data);
				// Both slots are emptied before the card list is rebuilt, so a card does not sit
				// in a slot and in the picker at once.
				actionView.ec_far.content = null;
				actionView.ec_mom.content = null;
				actionView.setCardList(deckProxy.GetCardInList());
				UpdateCards();
				break;
			case "module_evolve_ac_evolve":
				// Evolves only with both slots filled and no request pending; the reply clears
				// isRequesting whatever its outcome, so a failed evolve can be sent again.
				if (isActive && !isRequesting && actionView.ec_far.content != null && actionView.ec_mom.content != null)
				{
					isRequesting = true;
					evolveProxy.EvolveCards(actionView.ec_far.content.gid, actionView.ec_mom.content.gid);
				}
				break;
			case "evolv_action_reply":
				isRequesting = false;
				EvolveResultVO result = notification.Body as EvolveResultVO;
				// On a failed reply the slots keep their cards.
				if (result != null && result.success && result.newCard != null)
				{
					// The parents are read before the slots are cleared so the result screen can
					// still show them.
					DeckItemVO father = actionView.ec_far.content;
					DeckItemVO mother = actionView.ec_mom.content;
					actionView.ec_far.content = null;
					actionView.ec_mom.content = null;
					actionView.picker.AddCard(result.newCard, true);
					actionView.setData(inforProxy.data);
					UpdateCards();
					SendNotification(NameHelper.module_evolve_result, new DeckItemVO[] { father, mother, result.newCard });
				}
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		DeckItemVO card = data as DeckItemVO;
		switch (action)
		{
			case EvolveConstants.ACTION_CARD_CLICK_TO_EVOLVE:
				// A click fills the father slot first, then the mother slot; with both full, the
				// click is ignored and the card stays in the picker.
				EvolveCardItem slot = actionView.ec_far.content == null ? actionView.ec_far
					: actionView.ec_mom.content == null ? actionView.ec_mom : null;
				if (slot == null || card == null)
				{
					return;
				}
				slot.content = card;
				actionView.picker.DelCard(sender as CardListItem);
				UpdateCards();
				break;
			case EvolveConstants.ACTION_CARD_CLICK_AWAY_EVOLVE:
				EvolveCardItem item = sender as EvolveCardItem;
				if (item == null || item.content == null)
				{
					return;
				}
				item.content = null;
				actionView.picker.AddCard(card, true);
				UpdateCards();
				break;
		}
	}

	/** cost, tips and the preview after the father or mother changed */
	private void UpdateCards()
	{
		DeckItemVO father = actionView.ec_far.content;
		DeckItemVO mother = actionView.ec_mom.content;
		actionView.updateCost(GDSProxy.Instance.calcEvolveCost(father, mother));
		actionView.autoCardTips();

		// The preview follows the father only: with father id 1001 it shows the card
		// gds_GetNextEvolveCard(1001) returns, and with no father or no next card it gets null.
		GDS_CardVO next = father != null ? GDSProxy.Instance.gds_GetNextEvolveCard(father.id) : null;
		actionView.showPreviewCardId(next != null ? next.ID.ToString() : null);
		// The side bar's evolve button stays grey until both slots hold a card.
		SendNotification("set_side_bar_gray", new SideButtonGrayVO("evolve", father == null || mother == null));
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.SetBackground("bg/bg_deck");
		actionView.DoEnable();
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
		actionView.DoDisable();
	}

	public override void OnModuleReturned(string lastModule)
	{
		base.OnModuleReturned(lastModule);
		// After the inventory was collected, returning re-opens the module through the side bar,
		// which fetches the deck again; the flag is cleared so this happens once.
		if (ItemProxy.INVENTORY_COLLETED)
		{
			SendNotification("sideBarClick", NameHelper.module_evolve_evolve);
			ItemProxy.INVENTORY_COLLETED = false;
		}
	}
}
