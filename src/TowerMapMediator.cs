/*
 * Connects the tower map view to PureMVC notifications. Entering the module requests the map from
 * TowerMapProxy, and the reply is fixed up, stored in map and drawn. Later notifications update
 * floors, doors, keys, the sword, per-floor play limits and the star count. Switching out sends
 * the star count to the quest map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class TowerMapMediator : ModuleMediator
{
	private TowerMapVO map;
	
	/// <summary>
	/// Set by UpdateEndurance so that the next map reply only refreshes the top bar instead of
	/// redrawing the whole map; it is cleared after every reply.
	/// </summary>
	private bool onlyRefreshEndurance = false;
	
	public new const string NAME = "TowerMapMediator";
	
    public TowerMapMediator(TowerMapView view)
        : base(NAME, view)
	{
    }
	
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> notificationInterests = base.ListNotificationInterests();
		
		notificationInterests.Add ("module_tower_map");
		
		notificationInterests.Add ("tower_map_ret");
		notificationInterests.Add ("tower_map_show_floor");
		notificationInterests.Add ("tower_map_show_reward");
		notificationInterests.Add ("tower_map_show_help");
		notificationInterests.Add ("tower_map_update_door");
		
		notificationInterests.Add ("item_list_updated");
		
		notificationInterests.Add ("notification_boss_tower_map_enter_reply");
		notificationInterests.Add ("tower_map_claim_succeed");
		
		notificationInterests.Add ("tower_map_udpate_limit");
		notificationInterests.Add ("tower_map_udpate_star_count");
		return notificationInterests;
	}

    public override string GetModuleName()
    {
        return "module_tower_map";
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
		// Lets the top bar ask for fresh endurance data through UpdateEndurance.
		towerMapView.topBar.onUpdateEnduranceHandler2 = UpdateEndurance;
        towerMapView.keyList.updateList();
        towerMapView.topBar.updateAll();
		towerMapView.UpdateAvatarPosition();
		
		SoundHelper.PlayBG("MUS/BossTower/Main", true);
    }
	
	public override void OnModuleSwitchedOut(){
		base.OnModuleSwitchedOut();
		
		SendNotification("quest_map_update_tower_star_count", map.starCount);
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch(notification.Name)
		{
			case "module_tower_map":
				TowerMapProxy towerMapProxy = Facade.RetrieveProxy("TowerMapProxy") as TowerMapProxy;

				towerMapProxy.getTowerMap();
				break;
			case "tower_map_ret":
				map = notification.Body as TowerMapVO;
				
				map.fixData();
				
				// A full reply pushes the module and redraws the map with the cloud animation; an
				// endurance-only reply skips this.
				if(!onlyRefreshEndurance){
					Push (false);
					towerMapView.setContent(map, true);
					towerMapView.playCloudAnim();
				}
				
				onlyRefreshEndurance = false;
				
				// Endurance and player info are refreshed for both kinds of reply.
				towerMapView.topBar.SetEndurance(map.state.enduranceNum, map.state.enduranceNumMax,
					map.state.enduranceRecoverySpeed, map.state.enduranceRecoveryLeftTime);
				towerMapView.topBar.SetPlayerInfo(PlayerInfoProxy.Instance().data);
				towerMapView.topBar.updateAll();
				break;
			case "tower_map_show_floor":
				FloorNode floorNode = notification.Body as FloorNode;
				towerMapView.showFloor(floorNode);
				break;
			case "tower_map_show_reward":
				FloorNode floorNode2 = notification.Body as FloorNode;
				towerMapView.showReward(floorNode2);
				break;
			case "tower_map_claim_succeed":
				TowerMapClaimRet floorRet = notification.Body as TowerMapClaimRet;
				towerMapView.setFloorClaimed(floorRet.floorId);
				break;
			case "tower_map_show_help":
				ModuleStackProxy msp = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
				String curMudleNmae = msp.PeekModule();
				// Help and item updates are applied only while this module is on top of the module
				// stack.
				if(curMudleNmae == "module_tower_map")
				{
					towerMapView.showHelp();
				}
				break;
			case "tower_map_update_door":
				TowerMapUpdateDoorVO vo = notification.Body as TowerMapUpdateDoorVO;
				towerMapView.updateDoor(vo);
				break;
			case "item_list_updated":
				ModuleStackProxy m = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
				String curModule = m.PeekModule();
				if(curModule == "module_tower_map")
				{
					towerMapView.keyList.updateList();
					towerMapView.topBar.updateAll();
				}
				break;
			case "notification_boss_tower_map_enter_reply":
				BossTowerMapEnterVO vo2 = notification.Body as BossTowerMapEnterVO;
				// The sword moves to the floor named in the enter reply.
				towerMapView.updateSword(vo2.floorId);
				break;
			case "tower_map_udpate_limit":
				if(map != null){
					// The body is "floorId.limit", e.g. "12.3" sets limit 3 on the first floor
					// with id 12; nothing happens before a map has arrived.
					String str = notification.Body as String;
					String[] strs = str.Split('.');
					for(int i=0;i<map.floors.Length;i++){
						if(map.floors[i].floorId == int.Parse(strs[0])){
							map.floors[i].limit = int.Parse(strs[1]);
							break;
						}
					}
				}
				break;
			case "tower_map_udpate_star_count":
				if(map != null){
					// The star count is kept here and sent out when the module switches out.
					map.starCount = (int)notification.Body;
				}
				break;
		}
	}
	
	public TowerMapView towerMapView
    {
        get { return ViewComponent as TowerMapView; }
    }
	
	void UpdateEndurance()
	{
		ModuleStackProxy msp = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
		// Only refetches while this module is on top, so endurance changes elsewhere send no
		// request.
		if(msp.PeekModule() == GetModuleName())
		{
			onlyRefreshEndurance = true;
			TowerMapProxy towerMapProxy = Facade.RetrieveProxy("TowerMapProxy") as TowerMapProxy;

			towerMapProxy.getTowerMap();
		}
	} 
}
