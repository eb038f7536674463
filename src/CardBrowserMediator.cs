using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Shows the CardBrowser (one card's details) as a module on "showCardBrowser" with a DeckItemVO,
/// and closes it on "card_browser_back".
/// </summary>
public class CardBrowserMediator : ModuleMediator
{
	public new const string NAME = "CardBrowserMediator";

	/** whether the player may lock / unlock cards (the browser's lock button, the lock FTE step) */
	public static bool canToogleLockCard = true;

	public CardBrowserMediator(CardBrowser view) : base(NAME, view)
	{
		view.cardClickHandler += OnCardClick;
		view.comboCardClickHandler += OnComboCardClick;
		view.eventHandler = OnViewEvent;
	}

	private CardBrowser cardBrowser
	{
		get { return ViewComponent as CardBrowser; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_card_browser;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("showCardBrowser");
		list.Add("showCardBrowserFromExchangeShop");
		list.Add("card_browser_back");
		list.Add("card_lock");
		list.Add("toogleCardLockOk");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "showCardBrowser":
			case "showCardBrowserFromExchangeShop":
				Show(notification.Body as DeckItemVO);
				break;

			case "card_browser_back":
				if (isActive)
				{
					Pop(true);
				}
				break;

			case "card_lock":
				if (isActive && cardBrowser.data != null)
				{
					(Facade.RetrieveProxy(CardProxy.NAME) as CardProxy).ToogleCardLock(cardBrowser.data.gid);
				}
				break;

			case "toogleCardLockOk":
				OnCardLockToogled(notification.Body as CardLocklVO);
				break;
		}
	}

	private void Show(DeckItemVO vo)
	{
		if (vo == null || CardBrowser.bCouldNotBeShown)
		{
			return;
		}
		if (!isActive)
		{
			Push(false);
		}
		cardBrowser.SetContent(vo, true);
	}

	// the server's lock state goes to the browsed card and the player's copy of it
	private void OnCardLockToogled(CardLocklVO vo)
	{
		DeckItemVO owned;
		DeckProxy.cardMap.TryGetValue(vo.gid, out owned);
		foreach (DeckItemVO card in new DeckItemVO[] { cardBrowser.data, owned })
		{
			if (card != null && card.gid == vo.gid)
			{
				card.locked = vo.locked;
				card.unlock_countdown = vo.unlock_countdown;
				card.fixed_time = UnityEngine.Time.realtimeSinceStartup;
			}
		}
		cardBrowser.RefreshLockButton();
	}

	private void OnCardClick(DeckItemVO card)
	{
		SendNotification("module_card_detail", card);
	}

	// a card of a combo was picked: browse that card instead
	private void OnComboCardClick(object sender, SimpleEventArgs args)
	{
		Show(GDSProxy.Instance.gds_GetDeckItemVO((int)args.data));
	}

	private void OnViewEvent(string name, object data)
	{
		if (name == "comboCard")
		{
			Show(data as DeckItemVO);
		}
	}
}
