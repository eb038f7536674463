/*
 * Mediator for the sell-card module. Opening the module requests the deck, and when the deck reply
 * arrives it clears storage, calls Push, and fills in the gold and the card list. A sell action
 * sends the storage card ids to the evolve proxy, and a successful reply shows a confirmation
 * whose OK plays a sound, removes the sold cards and reapplies player data. The view calls back
 * through handleAction whenever storage changes, which keeps the sell button and cost label in
 * step.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class SellCardMediator : GameModuleMediator
{
	public new const string NAME = "evolve_sell_card_mediator";
	public static bool useOldSellCard = false;

	public SellCardMediator(System.Object view) : base(NAME, view)
	{
		// The view must be a SellCardView, because the cast in sellView yields null for any other
		// type.
		sellView.actionHandler = this;
	}
	
	public override string GetModuleName(){
		return "module_evolve_sell_card";
	}
	
	public SellCardView sellView {
		get { return base.ViewComponent as SellCardView; }
	}
	
	public DeckProxy deckProxy {
		// Proxies are looked up on each access rather than cached.
		get {return Facade.RetrieveProxy("DeckProxy") as DeckProxy; }
	}
	
	public EvolveProxy evolveProxy {
		get {return Facade.RetrieveProxy("EvolveProxy") as EvolveProxy; }
	}
	
	public override IList<string> ListNotificationInterests()
	{
		var arr = base.ListNotificationInterests();
		arr.Add("module_evolve_sell_card");
		arr.Add("evolve_sell_get_deck_ok");
		arr.Add("module_evolve_ac_sell");
		arr.Add("evolve_sell_reply");
		return arr;
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		var body = notification.Body;
		switch (notification.Name) {
		case "module_evolve_sell_card":
			getDeck();
			break;

		case "evolve_sell_get_deck_ok":
			sellView.ResetData();
			// Storage is cleared before Push and before the new list is set, so no card stays in a
			// slot from the previous visit.
			Push(false);

			GetCardsVO vo = body as GetCardsVO;
			if (vo.playerInfo != null) sellView.setData(vo.playerInfo);
			// When lock toggling is enabled, every card is listed; otherwise only the cards
			// GetCardInList returns.
			if (CardBrowserMediator.canToogleLockCard) sellView.setCardList(deckProxy.getCardAll());
			else sellView.setCardList(deckProxy.GetCardInList());
			break;
		
		case "module_evolve_ac_sell":
			// Sends the gid list of every card in storage in one request.
			evolveProxy.SellCard(sellView.storage.GetDeckItemGidList());
			break;

		case "evolve_sell_reply":
			BaseVO bvo = notification.Body as BaseVO;
			// A failed reply does nothing here, and no message is shown.
			if (bvo.success) {
				string messg = DataStr.getString("upgrade.Sell.succeed");
				// Runs only when the player confirms. Storage is reset and player data reapplied
				// after the sold cards are removed.
				ConfirmationVO.ConfirmCallback yesFunction = delegate(bool yes) {
					SoundHelper.PlaySFX("UI/SellCard", 1);
					
					// Reset Sell Storage, and reset playerInfo
					sellView.DeleteSelledCards();
					sellView.ResetData();
					sellView.setData(inforProxy.data);
				};
				ConfirmationVO confirm = new ConfirmationVO(messg, "Success",(int) ConfirmationVO.ButtonOption.OK, yesFunction, false);
				ApplicationFacade.Instance.SendNotification("showConfirmation", confirm);
			}
			break;
		}
	}
	
	protected void getDeck()
	{
		// The reply comes back as evolve_sell_get_deck_ok, which HandleNotification handles.
		deckProxy.GetDeck("evolve_sell_get_deck_ok", string.Empty, string.Empty);
	}
				
	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.SetBackground("bg/bg_deck");
		// The sidebar and button state are refreshed on each entry.
		UpdateSidebar();
	}
	
	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
	}
	
	public override void handleAction(string action, object data, object sender)
	{
		switch(action) {
		case "action_update_sell_storage":
			UpdateSidebar();
			break;
		}
	}
	
	public void UpdateSidebar()
	{
		// With no filled slots, the sell button shows its disabled sprite, loses its collider so
		// it cannot be pressed, and the cost shows "-". Otherwise the button is restored. The
		// gray-state notification is sent in both cases.
		if (sellView.storage.GetFilledSlotNum() == 0) {
			sellView.button_sell.target.spriteName = sellView.button_sell.disabledSprite;
			sellView.button_sell.collider.enabled = false;
			sellView.lb_cost.text = "-";
		} else {
			sellView.button_sell.target.spriteName = sellView.button_sell.normalSprite;
			sellView.button_sell.collider.enabled = true;
		}
		
		SendNotification("set_side_bar_gray", new SideButtonGrayVO("sell", true));
	}
	
	public override void OnModuleReturned(string lastModule) {
		base.OnModuleReturned(lastModule);
		// If the inventory was collected while away, sends a sidebar click for this module and
		// then clears the flag, so it fires once per collection.
		if (ItemProxy.INVENTORY_COLLETED) {
			SendNotification("sideBarClick", "module_evolve_sell_card");
			ItemProxy.INVENTORY_COLLETED = false;
		}
	}
}
