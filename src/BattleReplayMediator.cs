/*
 * Connects the battle replay screen to notifications. A "module_battle_replay" notification asks
 * the proxy for all replays in normal mode. Its "push" reply pushes the module and hands the list
 * to the view. Later select, remove and save notifications refresh single rows, and mInnerData
 * keeps the last pushed list.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class BattleReplayMediator : GameModuleMediator {
	public new const string NAME = "BattleReplayMediator";

	public BattleReplayView mInnerView;
	public GetBattleReplayListVO mInnerData;

	public BattleReplayMediator(BattleReplayView view) : base(BattleReplayMediator.NAME, view){
		mInnerView = view;
	}

	public override string GetModuleName () {
		return "module_battle_replay";
	}
	public override void OnModuleSwitchedOut () {
		// Leaving the module drops save mode on the same list object the view holds, so
		// UpdateEditMode shows the normal controls again.
		mInnerData.editMode = BattleReplayEditMode.Normal;
		mInnerView.UpdateEditMode();
	}
	public override void OnModuleReturned (string lastModule) {
		mInnerView.UpdateOTA();
	}

	public override IList<string> ListNotificationInterests(){
		IList<string> retval = base.ListNotificationInterests();
		retval.Add("module_battle_replay");
		retval.Add("module_battle_replay_push");
		retval.Add("module_battle_replay_select");
		retval.Add("module_battle_replay_remove");
		retval.Add("module_battle_replay_save");
		return retval;
	}

	public override void HandleNotification(INotification notification){
		base.HandleNotification(notification);
		switch(notification.Name){
		case "module_battle_replay":
			(Facade.RetrieveProxy("BattleReplayProxy") as BattleReplayProxy).GetAll(BattleReplayEditMode.Normal);
			break;
		case "module_battle_replay_push":
			Push(true);
			// The list is stored before it reaches the view, since OnModuleSwitchedOut later edits
			// its mode.
			mInnerData = notification.Body as GetBattleReplayListVO;
			mInnerView.SetContent(mInnerData);
			break;
		case "module_battle_replay_select":
			mInnerView.UpdateSelect(notification.Body as BattleReplayItem);
			break;
		case "module_battle_replay_remove":
			BattleReplayItemVO v = new BattleReplayItemVO();
			// A removal arrives as only the slot index, so the row is redrawn from an otherwise
			// default item.
			v.index = (int)notification.Body;
			mInnerView.UpdateItem(v);
			break;
		case "module_battle_replay_save":
			// The saved row is refreshed first, then the screen closes after a delay.
			mInnerView.UpdateItem(notification.Body as BattleReplayItemVO);
			mInnerView.ExitAfterSave();
			break;
		}
	}
}
