/*
 * Runs the old sell screen. Opening the module fetches the deck, and its reply resets the storage
 * and fills the picker. The sell notification sends the gids of the storage's cards to
 * EvolveProxy. A successful "evolve_sell_reply" plays the sell sound, empties the storage and
 * shows the fresh player info. UpdateSidebar runs on switch-in, on storage changes and after a
 * sale, so the sell button is grey while the storage is empty.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The old sell screen (registered instead of SellCardMediator when SellCardMediator.useOldSellCard):
 * cards dragged from the picker into the storage are sold for gold by the side bar's sell button.
 */
public class EvolveSellMediator : GameModuleMediator
{
	public new const string NAME = "EvolveSellMediator";

	public EvolveSellMediator(EvolveSellView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public EvolveSellView sellView
	{
		get { return ViewComponent as EvolveSellView; }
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
		return NameHelper.module_evolve_sell_card;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_evolve_sell_card);
		list.Add("evolve_sell_get_deck_ok");
		list.Add("module_evolve_ac_sell");
		list.Add("evolve_sell_reply");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_evolve_sell_card:
				deckProxy.GetDeck("evolve_sell_get_deck_ok", string.Empty, string.Empty);
				break;
			case "evolve_sell_get_deck_ok":
				// The storage is cleared on every deck reply, before the picker is filled again.
				sellView.ResetData();
				if (!isActive)
				{
					Push(false);
				}
				GetCardsVO vo = notification.Body as GetCardsVO;
				// Player info is only replaced when the reply carries it; otherwise the shown
				// values stay.
				if (vo.playerInfo != null)
				{
					sellView.setData(vo.playerInfo);
				}
				sellView.setCardList(deckProxy.GetCardInList());
				break;
			case "module_evolve_ac_sell":
				if (isActive)
				{
					// Sends the gid of every card now in the storage.
					evolveProxy.SellCard(sellView.storage.GetDeckItemGidList());
				}
				break;
			case "evolve_sell_reply":
				BaseVO reply = notification.Body as BaseVO;
				// A failed sale leaves the storage, the shown info and the side bar unchanged.
				if (reply != null && reply.success)
				{
					SoundHelper.PlaySFX("UI/SellCard", 1);
					sellView.ResetData();
					sellView.setData(inforProxy.data);
					UpdateSidebar();
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.SetBackground("bg/bg_deck");
		UpdateSidebar();
	}

	public override void handleAction(string action, object data, object sender)
	{
		if (action == EvolveConstants.ACTION_UPDATE_SELL_STORAGE)
		{
			// A storage change reported by the view greys or enables the sell button again.
			UpdateSidebar();
		}
	}

	/** the side bar's sell button is grey while nothing is to be sold */
	private void UpdateSidebar()
	{
		SendNotification("set_side_bar_gray", new SideButtonGrayVO("sell", sellView.storage.GetFilledSlotNum() == 0));
	}

	public override void OnModuleReturned(string lastModule)
	{
		base.OnModuleReturned(lastModule);
		// After the inventory was collected, returning re-opens the module through the side bar,
		// and the flag is cleared so this happens once.
		if (ItemProxy.INVENTORY_COLLETED)
		{
			SendNotification("sideBarClick", NameHelper.module_evolve_sell_card);
			ItemProxy.INVENTORY_COLLETED = false;
		}
	}
}
