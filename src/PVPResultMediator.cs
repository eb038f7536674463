/*
 * Turns finished fight results into the result screen and decides where the player goes on
 * confirming it. Each load notification pushes this module, then either fills the view or pops
 * straight back out when the result has no thirdResult rows. Castle-siege loads also keep the same
 * object in cData so it can be forwarded on confirm. The view's pvpMode, set by whichever Show
 * method ran, picks the confirm path, and the view reports closes back through handleAction.
 */
using PureMVC.Interfaces;
using UnityEngine;
using PrivetorLab.Core;

public class PVPResultMediator : GameModuleMediator
{
	public const string NAME = "pvp_results_mediator";
	private PVPResultViewNew theView;
	private PVPResultVO mData;
	CastleSiegeEncounterBattleVO cData;
	public PVPResultMediator(PVPResultViewNew view) : base(NAME, view)
	{
		this.theView = view;
		// The view reports its close actions through this handler, so it must be set before any
		// dummy-item coroutine or delayed close can fire.
		this.theView.actionHandler = this;
	}
	
	public override string GetModuleName ()
	{
		return "module_pvp_result";
	}
	
	public override System.Collections.Generic.IList<string> ListNotificationInterests()
	{
		System.Collections.Generic.IList<string> list = base.ListNotificationInterests();
		list.Add("pvp_battle_result_loaded");
		list.Add("menu_option_pvp_result_ok");
		list.Add("castle_siege_encounter_battle_result_loaded");
		list.Add("castle_siege_encounter_battle_npc_result_loaded");
		list.Add("castle_siege_encounter_battle_garrison_result_loaded");
		list.Add("notification_close_pvp_result");
		return list;
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		object data = notification.Body;
		switch (notification.Name)
		{
		case "notification_close_pvp_result":
			Pop(true);
			break;
		case "pvp_battle_result_loaded":
			mData = data as PVPResultVO;
			Push(false);
			// Push happens before the check, so an empty result still enters the module and
			// immediately leaves it.
			if(mData!=null && mData.thirdResult != null)
			{
				theView.ShowContent(mData);
			}
			else
			{
				Pop(true);
			}
			break;
		case "castle_siege_encounter_battle_result_loaded":
			this.cData = data as CastleSiegeEncounterBattleVO;
			// The same object is held twice: mData for the view and the confirm checks, cData for
			// forwarding to the castle modules.
			this.mData = this.cData;
			Push(false);
			if(mData!=null && mData.thirdResult != null)
			{
				theView.ShowCastleSiegeResuleContent(mData, PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER);
			}
			else
			{
				Pop(true);
			}
			break;
		
		case "castle_siege_encounter_battle_npc_result_loaded":
			this.cData = data as CastleSiegeEncounterBattleVO;
			this.mData = this.cData;
			Push(false);
			if(mData!=null && mData.thirdResult != null)
			{
				theView.ShowCastleSiegeResuleContent(mData, PVPMode.PVP_CASTLE_NPC_ENCOUNTER);
			}
			else
			{
				Pop(true);
			}
			break;
		
		case "castle_siege_encounter_battle_garrison_result_loaded":
			this.cData = data as CastleSiegeEncounterBattleVO;
			this.mData = this.cData;
			Push(false);
			if(mData!=null && mData.thirdResult != null)
			{
				theView.ShowCastleSiegeResuleContent(mData, PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER);
			}
			else
			{
				Pop(true);
			}
			break;
		
		case "menu_option_pvp_result_ok":
			if(theView.pvpMode == PVPMode.PVP_ARENA)
			{
					// A reward with fewer than 1 point closes at once; otherwise the dummy-item
					// animation plays, and its coroutine later closes the screen through
					// handleAction.
					if(mData.specialItems == null || mData.specialItems.points < 1)
					{
						Pop(true);
					}
					else
					{
						MainContainer.HideSideBar(true);
						theView.SetDummyItems(mData);
					}
			}
			else if(theView.pvpMode == PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER)
			{
				MainContainer._instance.MapFocusIn();
				SendNotification ("notification_encounter_battle_response",cData);
				// Closing waits one second, through the view's DelayPop.
				theView.JumpPage();
			}
			else if(theView.pvpMode == PVPMode.PVP_CASTLE_NPC_ENCOUNTER)
			{
				// No Pop is issued here for NPC and garrison fights.
				SendNotification ("module_castle_npc_battle_result",cData);
			}
			else if(theView.pvpMode == PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER)
			{
				SendNotification ("module_castle_garrison_battle_result",cData);
			}
			break;
		}
	}

	public override void OnModuleSwitchedIn ()
	{
		base.OnModuleSwitchedIn ();
		MainContainer.SetBackground("Bg/bg_deck");
		// Clears any dummy-item panel left visible from an earlier result when the module is shown
		// again.
		theView.HideDummyItems();
	}
	
	public override void handleAction(string action, object data, object sender)
	{
		switch(action)
		{
		case PVPResultViewNew.AC_CLOSE_DUMMY_ITEM:
			Pop(true);
			break;
		}
	}
}
