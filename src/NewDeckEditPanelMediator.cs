/*
 * Mediates the new deck editor module. It maps notifications to actions on its
 * NewDeckEditPanelView, the deck proxy and the tournament proxy for wheel-war and 3v3 modes.
 * OnModuleSwitchedIn shows or hides side toolbar buttons by tag according to the view's edit mode.
 * HandleNotification opens the editor, switches or saves wheel-war parties and archives, answers
 * first-time-experience hint and drag pings with the matching card objects, and toggles the sort
 * and combo selectors. When the view raises its edit-end event, the module is popped and
 * completion is announced.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using Fenverix;

public class NewDeckEditPanelMediator : ModuleMediator
{
	public const string CLEAN_DECK = "menu_option_deck_editor_clean";
	public const string NAME = "NewDeckEditPanelMediator";
	
	public NewDeckEditPanelMediator(NewDeckEditPanelView view):base(NAME, view)
	{

	}
	
	public static bool useOldDeckEdit = false;
	
	/// <summary>
	/// Looked up again through the facade on every access rather than cached.
	/// </summary>
	private DeckProxy deckProxy
	{
		get
		{
			return FacadeUtils.RetrieveProxy<DeckProxy>(ApplicationFacade.Instance, "DeckProxy");
		}
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
		innerView.editEndHandler += OnEditEnd;
	}

	public override string GetModuleName ()
	{
		return "module_new_deck_editor";
	}
	
	public override void OnModuleSwitchedIn ()
	{
		MainContainer.SetBackground("Bg/bg_deck");
		AssetPool.Instance.Release(AssetPoolId.CARD_640);

		if (DServerConnection.enableFTEServer)
		{
			// The hides and shows below run in order, so later ones win. In WheelWar mode the
			// normal buttons shown here are hidden again by the non-Normal block, leaving only the
			// wheel-war buttons.
			SendNotification("hideSideToolBarByTag", "normal");
			SendNotification("showSideToolBarByTag", "fte");
		}
		else
		{
			SendNotification("hideSideToolBarByTag", "fte");
			SendNotification("showSideToolBarByTag", "normal");
		}
		if (innerView.editMode != DeckEditMode.Normal)
		{
			SendNotification("hideSideToolBarByTag", "inventory");
			SendNotification("hideSideToolBarByTag", "normal");
			SendNotification("hideSideToolBarByTag", "fte");
		}
		if (innerView.editMode != DeckEditMode.WheelWar)
		{
			SendNotification("hideSideToolBarByTag", "group_switch");
			SendNotification("hideSideToolBarByTag", "group_archive");
			SendNotification("hideSideToolBarByTag", "group_save");
			SendNotification("hideSideToolBarByTag", "preview");
			SendNotification("hideSideToolBarByTag", "help");
			SendNotification("hideSideToolBarByTag", "multi.back");
		}
		if (innerView.editMode != DeckEditMode.Arena3v3)
		{
			SendNotification("hideSideToolBarByTag", "3v3.save");
			SendNotification("hideSideToolBarByTag", "3v3.back");
		}
		if(innerView.editMode == DeckEditMode.RandomArena)
		{
			// RandomArena is not Arena3v3, so 3v3.save was just hidden above. It is shown again
			// here with a click handler that saves the random-arena deck.
			SendNotification("showSideToolBarByTag", "3v3.save");
			SendNotification("regist_side_tool_bar_click_by_tag",
			                 new SideButtonClickHandlerVO(){
				tag = "3v3.save",
				clickHandler = (_sender,_args)=>
				{
					DeckProxy dp = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
					dp.SaveRandomArenaDeck();
				}
			});
		}
		if (innerView.editMode == DeckEditMode.GvG ||
		    innerView.editMode == DeckEditMode.DuelChallenge ||
		    innerView.editMode == DeckEditMode.DuelFight
		    )
		{
			// These modes also went through the non-Normal block, so this puts the normal buttons
			// back.
			SendNotification("showSideToolBarByTag", "normal");
		}
		// Each entry restarts the sort/combo toggle, so the first sort press shows the sort
		// selector.
		showComboSelector = false;
	}
	
	public override void OnModuleSwitchedOut ()
	{
		// Undoes the flags KbUICursor sets while in the first-time-experience screen.
		CardBrowser.bCouldNotBeShown = false;
		innerView.cardPage.CanDragY = true;
		
		KbUICursor.SCursorZ = 0;
	}
	
	public override void OnModulePopup ()
	{
		base.OnModulePopup ();
		innerView.cardPage.ClearPageContent (true);
	}
	
	public override IList<string> ListNotificationInterests ()
	{
		IList<string> kv = base.ListNotificationInterests ();
		kv.Add ("fte_ping_drag_object");
		kv.Add ("module_new_deck_editor");
		kv.Add ("menu_option_deck_editor_back");
		kv.Add ("menu_option_deck_editor_back_from_fte");
		kv.Add ("menu_option_deck_editor_switch_tab");
		kv.Add ("menu_option_deck_editor_update_tab");
		kv.Add ("menu_option_deck_editor_show_combo");
		kv.Add ("fte_ping_hint_object_no_click");
		kv.Add ("module_open_inventory_in_deck_edit");
		kv.Add("menu_option_wheel_war_deck_switch");
		kv.Add("menu_option_wheel_war_deck_save");
		kv.Add("menu_option_wheel_war_deck_group");
		kv.Add("menu_option_wheel_war_deck_help");
		kv.Add("menu_option_wheel_war_deck_preview");
		kv.Add("menu_option_wheel_war_deck_archive");
		kv.Add("module_wheel_war_archive_load");
		kv.Add("menu_option_3v3_deck_save");
		kv.Add("update_deck_panel_data");
		kv.Add("menu_option_deck_editor_sort_new");
		kv.Add(CLEAN_DECK);
		return kv;
	}

	public void checkFTE()
	{
		bool isInFTEStage = FTEProxy.IsInFTEStage();
		if (isInFTEStage)
		{
			SendNotification("fte_command_msg", "fte_command_deck_edit");
		}
	}

	private bool showComboSelector = false;
	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		switch (notification.Name)
		{
		case "module_new_deck_editor":
			DeckEditVO param = notification.Body as DeckEditVO;
			
			innerView.bToVault = false;
			innerView.editMode = param.editMode;
			// Wheel-war mode takes its card list from the tournament proxy, and every other mode
			// takes it from the deck proxy.
			innerView.DeckItemVOs = param.editMode == DeckEditMode.WheelWar ? TournamentProxy.Instance.GetCardInList() : deckProxy.GetCardInList();
			
			Push(false);
			
			if (param.editMode == DeckEditMode.WheelWar)
				innerView.SetInPartiesCards(TournamentProxy.Instance.curWheelWarEdit.curParties);
			else
				innerView.SetInPartiesCards(DeckProxy.cardSlots);
			innerView.SetEditor(param.editor, param.locked);

			innerView.GetOut();

            if (innerView.editMode == DeckEditMode.Normal)
			{
				checkFTE();
			}
			break;
		case "menu_option_wheel_war_deck_group":
			TournamentProxy.Instance.SwitchWheelWarGroup((int)notification.Body);
			innerView.SetEditor(0, null);
			break;
		case "menu_option_wheel_war_deck_switch":
			TournamentProxy.Instance.SwitchWheelWarParty();
			innerView.SetInPartiesCards(TournamentProxy.Instance.curWheelWarEdit.curParties);
			innerView.SetCardPage(1);
			innerView.SetEditor(0, null);
			break;
		case "menu_option_wheel_war_deck_save":
			TournamentProxy.Instance.SaveWheelWarParty();
			break;
		case "menu_option_wheel_war_deck_preview":
			TournamentProxy.Instance.SaveWheelWarSlots();
			innerView.ShowPreview();
			break;
		case "menu_option_wheel_war_deck_archive":
			TournamentProxy.Instance.GetWheelWarArchives();
			break;
		case "module_wheel_war_archive_load":
			TournamentProxy.Instance.LoadArchive((int)notification.Body);
			innerView.SetCardPage(1);
			innerView.SetEditor(0, null);
			break;
		case "menu_option_wheel_war_deck_help":
			SendNotification("module_feature_help", HelpPages.HELP_TYPE.WHEEL_WAR);
			break;
		case "menu_option_3v3_deck_save":
			TournamentProxy.Instance.Save3v3Party();
			break;
		case "fte_ping_hint_object_no_click":
			if (innerView == null || !innerView.enabled)
			{
				break;
			}
			string s = notification.Body as string;
			string sPick = "fte_hint_card_picker_slot_";
			// The ids may follow the prefix anywhere in the body. For example,
			// "fte_hint_card_picker_slot_12,15" gives ids 12 and 15. A non-numeric id makes
			// int.Parse throw.
			int idx = s.IndexOf (sPick);
			if (idx >= 0)
			{
				string param2 = s.Substring (idx + sPick.Length);
				// 有可能通知了多个企图箭头指向的背包卡片 所以作一个循环
				string[] ids = param2.Split (',');
				foreach (string id in ids)
				{
					int cardId = int.Parse (id);
					
					GameObject fteIndicatorTarget = innerView.cardPage.FindSlotObject (cardId);
					if (fteIndicatorTarget != null)
					{
						SendNotification ("fte_pong_hint_object_no_click", fteIndicatorTarget);
					}
				}
			}
			else
				if ((idx = s.IndexOf(sPick = "fte_hint_card_team_empty_slot")) >= 0)
			{
				StorageItem i = innerView.editor.storage.GetEmptySlot();
				if (i != null)
				{
					SendNotification("fte_pong_hint_object_no_click", i.gameObject);
				}
			}
			break;
		case "fte_ping_drag_object":
			if (!innerView.gameObject.activeInHierarchy)
			{
				return;
			}
			string s2 = notification.Body as string;
			string sPick2 = "fte_hint_card_picker_";
			// Unlike the hint case, the prefix must start the body. A pong is sent for each id
			// even when no item is found, in which case it carries null.
			if (s2.IndexOf (sPick2) == 0)
			{
				string param2 = s2.Substring (sPick2.Length);
				// 有可能通知了多个企图箭头指向的背包卡片 所以作一个循环
				string[] ids2 = param2.Split (',');
				foreach (string id in ids2)
				{
					int cardId = int.Parse (id);
					
					GameObject fteIndicatorTarget = innerView.cardPage.FindItemById (cardId);
					
					SendNotification ("fte_pong_hint_object_drag", fteIndicatorTarget);
				}
			}
			break;
		case "menu_option_deck_editor_back":
			MainContainer.MoveDownSidebar (null);
			innerView.OnClickGoBack ();
			break;
		case "menu_option_deck_editor_back_from_fte":
			MainContainer.MoveDownSidebar (null);
			innerView.OnClickGoBack ();
			SendNotification("save_deck", "menu_option_go_home");
			break;
		case "menu_option_deck_editor_switch_tab":
			int squadIdx = (int)notification.Body;
			innerView.SwitchSquad (squadIdx);
			break;
		case "menu_option_deck_editor_update_tab":
			innerView.UpdateSquad ();
			break;
		case "menu_option_deck_editor_show_combo":
			innerView.ShowCombo(notification.Body as ComboItemVO);
			break;
		case "module_open_inventory_in_deck_edit":
			if (innerView.gameObject.activeInHierarchy)
			{
				ApplicationFacade.Instance.SendNotification("save_deck", "module_open_inventory");
                ApplicationFacade.Instance.SendNotification("refresh_decks_view");
				innerView.bToVault = true;
			}
			break;
		case CLEAN_DECK:
			innerView.CleanDeck ();
			break;
		case "update_deck_panel_data":
			innerView.DeckItemVOs = notification.Body as List<DeckItemVO> ;
			innerView.SetCardPage(1);
			break;
		case "menu_option_deck_editor_sort_new":
			// The toggle alternates: the first press shows the sort selector, and the next hides
			// it and opens the combo editor.
			if(showComboSelector)
			{
				innerView.ShowSortSelector(false);
				SendNotification("comboeditor_show");
			}
			else
			{
				innerView.ShowSortSelector(true);
			}
			showComboSelector = !showComboSelector;
			break;
		}
	}
	
	public void OnEditEnd (object sender,SimpleEventArgs args)
	{
		// Pops the module before sending "deckEdirOver", so listeners act after the editor has
		// closed.
		Pop(true);
		SendNotification("deckEdirOver");
	}
	
	public NewDeckEditPanelView innerView
	{
		get
		{
			return ViewComponent as NewDeckEditPanelView;
		}
	}
}
