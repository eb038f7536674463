using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The party screen: squads, leader, cost, rank, team buffs and combos (DeckManagerPanelView).
 * Opens on "module_deck_manager" for the main party, or with a party already loaded for a GvG
 * stronghold or a duel; a squad's edit opens the deck editor, which saves through "save_deck".
 * Its deck selector loads and saves the saved parties (DeckProxy.deckProfile), its add promote buys a slot.
 */
public class DeckManagerPanelMediator : GameModuleMediator
{
	public new const string NAME = "DeckManagerPanelMediator";

	public DeckManagerPanelMediator(DeckManagerPanelView view) : base(NAME, view)
	{
		view.squadList.editHandler += (sender, args) =>
		{
			innerView.OnEdit((int)args.data);
		};
	}

	public DeckManagerPanelView innerView
	{
		get { return ViewComponent as DeckManagerPanelView; }
	}

	public DeckProxy deckProxy
	{
		get { return Facade.RetrieveProxy(DeckProxy.NAME) as DeckProxy; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_deck_manager;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_deck_manager);
		list.Add("deck_manager_get_deck_ok");
		list.Add("get_deck_duel_gvg");
		list.Add("get_deck_duel_challenge");
		list.Add("get_deck_duel_fight");
		list.Add("save_deck");
		list.Add("deckEdirOver");
		list.Add("refresh_decks_view");
		list.Add("saveDeckOk");
		list.Add("command_load_deck_profile");
		list.Add("command_save_deck_profile");
		list.Add("command_add_deck_profile");
		list.Add("command_buy_deck_profile");
		list.Add("deck_profile_bought");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_deck_manager:
				deckProxy.GetDeck("deck_manager_get_deck_ok", string.Empty, string.Empty);
				break;
			case "deck_manager_get_deck_ok":
				Show(DeckEditMode.Normal);
				break;
			case "get_deck_duel_gvg":
				Show(DeckEditMode.GvG);
				break;
			case "get_deck_duel_challenge":
				Show(DeckEditMode.DuelChallenge);
				break;
			case "get_deck_duel_fight":
				Show(DeckEditMode.DuelFight);
				break;
			case "save_deck":
				innerView.OnSave(notification.Body as string);
				break;
			case "deckEdirOver":
				// an edit that came back to the party screen (the wheel war's and 3v3's editors go back to their own screens)
				if ((Facade.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy).PeekModule() == GetModuleName())
				{
					innerView.SetContent();
					innerView.OnEditBack();
				}
				break;
			case "refresh_decks_view":
				innerView.SetContent();
				break;
			case "saveDeckOk":
				if (isActive)
				{
					innerView.SetContent();
				}
				break;
			case "command_load_deck_profile":
				deckProxy.LoadDeckProfile((int)notification.Body);
				innerView.SetContent();
				break;
			case "command_save_deck_profile":
				deckProxy.SaveDeckProfile((int)notification.Body);
				break;
			case "command_add_deck_profile":
				innerView.showAddPromote();
				break;
			case "command_buy_deck_profile":
				deckProxy.BuyDeckProfile();
				break;
			case "deck_profile_bought":
				innerView.ShowSelector();
				break;
		}
	}

	private void Show(DeckEditMode mode)
	{
		innerView.editMode = mode;
		if (!isActive)
		{
			Push(false);
		}
		innerView.SetContent();
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.SetBackground("bg/bg_deck");
	}
}
