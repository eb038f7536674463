/*
 * Connects the boss tower map screen to the rest of the game through PureMVC. The constructor
 * wires view callbacks back into this mediator. HandleNotification applies the server replies for
 * entering, exiting, interacting and battling to the view. handleAction turns map actions into
 * BossTowerMapProxy requests. Each endurance-related request passes the current value of
 * TowerMapTopBar.endurance, and most also pass the map's explored record. The floor's background
 * track name is held in soundName from entering a floor until the module is popped, so switching
 * back in resumes that track.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

public class BossTowerMapMediator : GameModuleMediator
{
    public new const string NAME = "BossTowerMapMediator";
    /// <summary>
    /// Background track of the current floor. When it is null or empty, PlayBG does nothing.
    /// </summary>
    private string soundName;
    
    public BossTowerMapMediator(BossTowerMapView view) : base(NAME, view)
    {
        // The endurance control's click triggers Move, and endurance updates go through
        // UpdateEndurance. Map actions come back into handleAction, and the map spends endurance
        // by checking with the top bar and then calling DecreaseEndurance here.
        view.topBar.onClickEnduranceHandler = Move;
        view.topBar.onUpdateEnduranceHandler1 = UpdateEndurance;
        view.map.actionHandler = this;
        view.map.TryDecreaseEndurance = view.topBar.TryDecreaseEndurance;
        view.map.DecreaseEndurance = DecreaseEndurance;
    }

    public BossTowerMapView bossTowerMapView { get { return ViewComponent as BossTowerMapView; } }

    public override string GetModuleName()
    {
        return "module_boss_tower_map";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();
        list.Add("module_boss_tower_map");
        list.Add("userInfoUpdate");
        list.Add("notification_boss_tower_map_enter_reply");
        list.Add("notification_boss_tower_map_exit_reply");
        list.Add("notification_boss_tower_map_interact_reply");
        list.Add("notification_boss_tower_map_battle_reply");
        list.Add("notification_boss_tower_map_battle_robot_reply");
        list.Add("show_boss_tower_reward");
        list.Add("module_popped_name");
        list.Add("notification_enduracce_not_enough");
        list.Add("notification_tower_map_show_extra_reward");
        list.Add("tower_map_show_help");
        list.Add("notification_boss_tower_map_ask_exit");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch(notification.Name)
        {
            case "module_boss_tower_map":
                Push();
                break;
            case "userInfoUpdate":
                // Player info is refreshed only while the module is active.
                if(isActive)
                {
                    PlayerInfo userInfo = notification.Body as PlayerInfo; 
                    bossTowerMapView.topBar.SetPlayerInfo(userInfo);
                }
                break;
            case "notification_boss_tower_map_enter_reply":
                {
                    // The push, key sound and star reset happen before the map lookup. So when the
                    // floor map is missing, the module is already pushed, and the return leaves
                    // HandleNotification before any content is set.
                    Push();
                    SoundHelper.PlaySFX("SFX/BossTower/Key", 1);
                    bossTowerMapView.ResetStar();
                    bossTowerMapView.map.SetBossStarCallback = bossTowerMapView.SetDoorKeeperStar;
                    BossTowerMapEnterVO data = notification.Body as BossTowerMapEnterVO;
                    // The map, the order id and the sound name are each looked up with 1 and the
                    // floor id from the reply.
                    BossTowerMapVO map = GDSProxy.Instance.GetBossTowerMap(1, data.floorId);
                    if(map == null)
                    {
                        Debug.LogError("BossTowerMap: no map " + data.floorId);
                        return;
                    }
                    int orderId = GDSProxy.Instance.GetBossTowerOrderId(1, data.floorId);

                    bossTowerMapView.SetFloor(data.floorId, orderId);
                    soundName = GDSProxy.Instance.GetBossTowerSoundName(1, data.floorId);
                    PlayBG();
                    // The map content is set first, then the per-cell state and the stored
                    // explored record are applied. After that the layout is sized from the map's
                    // rows and columns, and the state counters are refreshed.
                    bossTowerMapView.map.SetContent(map, data, soundName);
                    bossTowerMapView.map.UpdateState(data.indexState);
                    bossTowerMapView.map.RestoreExplored(1, data.floorId, data.inProgress);
                    bossTowerMapView.AdjustUI(map.row, map.column);
                    SetState(data.state);
                }
                break;
            case "notification_boss_tower_map_exit_reply":
                {
                    BossTowerMapExitVO data = notification.Body as BossTowerMapExitVO;
                    SetState(data.state);
                    // OnQuit is handed to the reward display as its callback; it pops the module
                    // and clears the explored record.
                    bossTowerMapView.ShowExitRewards(data, OnQuit); 
                }
                break;
            case "notification_boss_tower_map_interact_reply":
                { 
                    BossTowerMapInteractVO data = notification.Body as BossTowerMapInteractVO;
                    SetState(data.state);
                    bossTowerMapView.map.UpdateState(data.indexState);
                }
                break;
            case "notification_boss_tower_map_battle_reply":
                { 
                    // Both battle replies carry the map state inside bossTowerMapInfo and are
                    // applied the same way as an interact reply.
                    PVEInfoVO data = notification.Body as PVEInfoVO;
                    SetState(data.bossTowerMapInfo.state);
                    bossTowerMapView.map.UpdateState(data.bossTowerMapInfo.indexState);
                }
                break;
            case "notification_boss_tower_map_battle_robot_reply":
                {
                    PVPInfoVO data = notification.Body as PVPInfoVO;
                    SetState(data.bossTowerMapInfo.state);
                    bossTowerMapView.map.UpdateState(data.bossTowerMapInfo.indexState);
                }
                break;
            case "show_boss_tower_reward":
                {
                    ModuleStackProxy m = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                    // The module on top of the stack is shown again before any extra battle
                    // rewards appear.
                    SendNotification("moduleStackShow", m.PeekModule());
                    BossTowerMapBattleVO data = notification.Body as BossTowerMapBattleVO;
                    if (data.rewards != null)
                    {
                        bossTowerMapView.ShowExtraRewards(data.rewards);
                    }
                }
                break;
            case "module_popped_name":
                string name = notification.Body as string;
                // Only the pop of this module matters. It sends a final Move, stores the explored
                // record and forgets the floor track, so a later switch-in plays only the default
                // loop.
                if (name == GetModuleName())
                {
                    Move();
                    bossTowerMapView.map.SaveExplored();
                    soundName = null;
                }
                break;
            case "notification_enduracce_not_enough":
                bossTowerMapView.topBar.TryToUseEnduranceItem();
                break;
            case "notification_tower_map_show_extra_reward":
                {
                    BossTowerMapInteractVO data = notification.Body as BossTowerMapInteractVO;
                    if (data.rewards != null)
                    {
                        bossTowerMapView.ShowExtraRewards(data.rewards);
                    }
                }
                break;
            case "tower_map_show_help":
                ModuleStackProxy stackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                string curModuleName = stackProxy.PeekModule();
                // Help opens only when this module is on top of the module stack.
                if (curModuleName == "module_boss_tower_map")
                {
                    bossTowerMapView.showHelp();
                }
                break;
            case "notification_boss_tower_map_ask_exit":
                // OnConfirmExit receives the player's choice from this dialog, which uses the
                // leave and cancel labels.
                ConfirmationVO data1 = new ConfirmationVO(DataStr.getString("bossTower.popUp.text.quit")
                                        , "Tip"
                                        , 3
                                        , OnConfirmExit);
                data1.SetButtonString("bossTower.popUp.btn.leave", "bossTower.popUp.btn.cancel");
                Facade.SendNotification("showConfirmation", data1);
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        // The default loop starts first, and PlayBG then replaces it with the floor track when one
        // is known.
        SoundHelper.PlayBG("MUS/VIP/Loop", true, 1);
        bossTowerMapView.InitResources();
        SendNotification("showSideToolBar", "boss_tower_map");
        MainContainer.SetBackground(null);
        bossTowerMapView.topBar.updateAll();
        PlayBG();

    }

    public override void OnModuleSwitchedOut()
    {
        bossTowerMapView.ReleaseResources();
    }

    public void OnClose()
    {
        Pop();
        MainContainer.ShowScreenMask(false);
    }

    private void OnQuit()
    {
        OnClose();
        bossTowerMapView.map.ClearExplored();
    }

    private void SetState(BossTowerMapStateVO state)
    {
        // Refreshes the top bar and floor counters from one server state: endurance with its
        // maximum and recovery timing, treasure and boss counts against their maxima, and tokens.
        bossTowerMapView.topBar.SetPlayerInfo(PlayerInfoProxy.Instance().data);
        bossTowerMapView.topBar.SetEndurance(state.enduranceNum, state.enduranceNumMax, state.enduranceRecoverySpeed, state.enduranceRecoveryLeftTime);
        bossTowerMapView.SetFloorInfo(state.treasureNum, state.treasureNumMax, state.bossNum, state.bossNumMax);
        bossTowerMapView.topBar.SetToken(state.tokenNum);
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch(action)
        {
            case "btm_interact":
                {
                    // data must be a BossTowerMap.InteractInfo; the explicit cast throws
                    // otherwise.
                    BossTowerMap.InteractInfo info = (BossTowerMap.InteractInfo)data;
                    BossTowerMapProxy proxy = ApplicationFacade.Instance.RetrieveProxy("BossTowerMapProxy") as BossTowerMapProxy;
                    // Interact sends the destination, the target, the current endurance and the
                    // explored record, while btm_move below only records the destination in the
                    // proxy.
                    proxy.Interact(info.to, info.target, TowerMapTopBar.endurance, bossTowerMapView.map.GetExplored());
                }
                break;
            case "btm_move":
                {
                    BossTowerMap.InteractInfo info = (BossTowerMap.InteractInfo)data;
                    BossTowerMapProxy proxy = ApplicationFacade.Instance.RetrieveProxy("BossTowerMapProxy") as BossTowerMapProxy;
                    proxy.SetTo(info.to);
                }
                break;
        }   
    }

    private void Move()
    {
        // Stops map movement before reporting endurance and the explored record with the flag set
        // to false; UpdateEndurance makes the same call with true.
        bossTowerMapView.map.Stop();
        BossTowerMapProxy proxy = Facade.RetrieveProxy("BossTowerMapProxy") as BossTowerMapProxy;
        proxy.Move(TowerMapTopBar.endurance, false, bossTowerMapView.map.GetExplored());
    }

    private void DecreaseEndurance()
    {
        // Lowers endurance on the top bar and increments the proxy's count, so both change
        // together.
        bossTowerMapView.topBar.DecreaseEndurance();
        BossTowerMapProxy proxy = Facade.RetrieveProxy("BossTowerMapProxy") as BossTowerMapProxy;
        proxy.IncreaseCount();
    }

    public void OnConfirmExit(bool confirm)
    {
        // The exit request is sent only when the player confirms; cancelling does nothing.
        if (confirm)
        {
            BossTowerMapProxy proxy = Facade.RetrieveProxy("BossTowerMapProxy") as BossTowerMapProxy;
            proxy.Exit(TowerMapTopBar.endurance);
        }
    }

    private void PlayBG()
    {
        if (!string.IsNullOrEmpty(soundName))
        {
            SoundHelper.PlayBG(soundName, true, 1);
        }
    }

    void UpdateEndurance()
    {
        ModuleStackProxy m = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
        // Runs only when this module is on top of the module stack. Endurance updates that arrive
        // while another module covers it send nothing.
        if (m.PeekModule() == GetModuleName())
        {
            bossTowerMapView.map.Stop();
            BossTowerMapProxy proxy = Facade.RetrieveProxy("BossTowerMapProxy") as BossTowerMapProxy;
            proxy.Move(TowerMapTopBar.endurance, true, bossTowerMapView.map.GetExplored());
        }
    }
}
