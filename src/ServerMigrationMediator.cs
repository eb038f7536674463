/*
 * Drives the server-migration choice screen. module_server_migration stores the TrackVO, fills the
 * view and pushes it. The help and confirm notifications read that stored VO, so they rely on it
 * having arrived first. Confirming may ask an extra guild-leader question first, then shows a
 * gem-cost confirmation whose yes moves the player to the selected character's world.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PureMVC.Interfaces;

public class ServerMigrationMediator:GameModuleMediator
{
	new public const string NAME = "ServerMigrationMediator";
	
	private ServerMigrationView mInnerView;
	
	private TrackVO mInnerData;

	public ServerMigrationMediator(ServerMigrationView view):base(NAME,view)
	{
		mInnerView = view;
	}
	
	public override string GetModuleName()
	{
		return "module_server_migration";
	}
	
	public override void OnModuleSwitchedIn() {
		MainContainer.SetBackground("Bg/bg_deck");
	}
	
	public override IList<string> ListNotificationInterests()
	{
		var ret = base.ListNotificationInterests();
		
		ret.Add("module_server_migration");
		ret.Add("module_server_migration_help");
		ret.Add("module_server_migration_confirm");
		
		return ret;
	}
	

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch(notification.Name)
		{
			case "module_server_migration":
				mInnerData = notification.Body as TrackVO;
				mInnerView.SetContent(mInnerData);
				if (!isActive) {
					Push();
				}
				break;
			case "module_server_migration_help":
				MainContainer._instance.ShowForceServerMigration(mInnerData.tarWorldId);
				break;
			case "module_server_migration_confirm":
				// Nothing happens until a character is selected in the view.
				if (mInnerView.selected == null)
					break;
				bool bGuildLeader = false;
				// Only when the selected character is outside the target world is the first
				// character found in the target world checked for guild leadership; isGuildLeader
				// above zero triggers the extra warning.
				if (mInnerView.selected.world!=mInnerData.tarWorldId){
					for (int i = 0; i < mInnerData.selectPlayers.Length; i++) {
						if (mInnerData.selectPlayers[i].world==mInnerData.tarWorldId){
							bGuildLeader = mInnerData.selectPlayers[i].isGuildLeader>0;
							break;
						}
					}
				}
				if (bGuildLeader){
					string text = DataStr.getString("datamigration.window.07",
						DataStr.getString("world.name."+mInnerData.tarWorldId));
					ConfirmationVO confirmationVO = new ConfirmationVO(text, null, 3,delegate (bool yes) {
						if(yes) {
							ConfirmMigration(true);
						}
					}, false);
					SendNotification("showConfirmation", confirmationVO);
				}else{
					ConfirmMigration(true);
				}
				break;
		}
	}
	
	private void ConfirmMigration(bool confirm){
		if (!confirm)
			return;
		
		int gems = 0;
		// Sums the gems of characters not in the selected character's world, stopping at
		// payGemsLeft. For example, such characters holding 300 and 500 with payGemsLeft 600 give
		// 300, then 800, capped to 600. The cap check runs on every pass, so a payGemsLeft of zero
		// or less yields exactly that value on the first pass.
		for (int i = 0; i < mInnerData.selectPlayers.Length; i++) {
			if(mInnerView.selected.world != mInnerData.selectPlayers[i].world){
				gems += mInnerData.selectPlayers[i].gems;
			}
			if(gems >= mInnerData.payGemsLeft){
				gems = mInnerData.payGemsLeft;
				break;
			}
		}
		
		
		string text = DataStr.getString("datamigration.window.04",
			mInnerView.selected.name,gems);
			ConfirmationVO vo = new ConfirmationVO(text, null, 3,delegate (bool yes) {
				if(yes) {
					ApplicationProxy appProxy = Facade.RetrieveProxy( "ApplicationProxy" ) as ApplicationProxy;
					appProxy.ForceTransToNewWorld(mInnerView.selected.world);
				}
			}, false);
			SendNotification("showConfirmation", vo);
	}
}
