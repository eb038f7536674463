/*
 * Runs the live fight screen for arena, robot, wheel-war, GvG, new GvG and castle-siege fights
 * and, when the fight ends, hands its data to the matching result module. Each info notification
 * stores its VO, pushes the module if needed, fills the view and sets the view's PVPMODE. OnPkEnd
 * later reads PVPMODE to choose the result notification, then resets it to PVP_ARENA. The
 * notification that makes the module active is recorded so a replay can resend it, and the view's
 * save, replay, end and skip events are wired to handlers in OnRegister.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class PlayerFightingPanelMediator : ModuleMediator
{
	public new const string NAME = "PlayerFightingPanelMediator";
	
	protected PVPInfoVO pvpInfoVO;
	protected CastleSiegeEncounterBattleVO castleEncounterBattleVO;
    protected GVGBattleInfoVO gvgInfoVO;
    protected NewGVGBattleInfoVO newGvgInfoVo;
    protected string replayNotification;
    protected object replayObject;
	
	public PlayerFightingPanelMediator(PlayerFightingPanelView view) : base(NAME, view)
	{
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
		
		// The view reports the end of a fight only through these events, so OnPkEnd and the whole
		// result flow depend on this wiring.
		innerView.pkSaveHandler += OnPkSave;
		innerView.pkReplayHandler += OnPkReplay;
		innerView.pkEndHandler += OnPkEnd;
		innerView.pkSkipHandler += OnPkSkip;
	}
	
	public override string GetModuleName ()
	{
		return "module_pvp_fighting";
	}
	
	public override System.Collections.Generic.IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("getPvPBattleInfoOk");
		list.Add("getBattleRobotInfoOk");
		list.Add("restart_game");
		list.Add("get_castle_siege_encounter_battle_info_ok");
		list.Add("get_castle_siege_encounter_npc_battle_info_ok");
		list.Add("get_castle_siege_encounter_garrison_battle_info_ok");
        list.Add("getGvGBattleInfoOk");
        list.Add("gvg_quest_battle_info");
		return list;
	}
	
	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification(notification);
		
		// Captured before any Push, so the block after the switch can tell whether this
		// notification is the one that opened the module.
		bool wasActive = isActive;
		switch (notification.Name)
		{
			case "getBattleRobotInfoOk":
			case "getPvPBattleInfoOk":
				// PVPMODE is left unchanged on this path; OnPkEnd resets it to PVP_ARENA after
				// each fight, and that is the mode these results use.
				pvpInfoVO = notification.Body as PVPInfoVO;
				
				if (!isActive)
					Push(false);
				
				// Wheel-war data comes as a battles array, and each entry's classInfo is copied
				// into gvgBattle before the view uses it.
				if (pvpInfoVO.battles != null) //WW announce
				{
					for(int i=0; i < pvpInfoVO.battles.Length; i++)
					{
						pvpInfoVO.battles[i].gvgBattle = pvpInfoVO.battles[i].classInfo; 
					}
					
					innerView.SetWheelWarContent(pvpInfoVO.battles);
				} 
				else if (pvpInfoVO.battle != null && pvpInfoVO.battle.classInfo != null) //GVG
				{
					pvpInfoVO.battle.gvgBattle = pvpInfoVO.battle.classInfo;
					innerView.SetGvGContent(pvpInfoVO.battle);
				}
				else
					innerView.SetContent(pvpInfoVO);
                break;
            case "getGvGBattleInfoOk":
                // a battleground fight (GvGProxy.GvGBattle): the versus gives way to it
                VersusAnimMediator versus = ApplicationFacade.Instance.RetrieveMediator("VersusAnimMediator") as VersusAnimMediator;
                // The stack top is compared by module name, so a different module on top is left
                // in place.
                if ((ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy).PeekModule() == versus.GetModuleName())
                {
                    Pop(false);
                }
                gvgInfoVO = notification.Body as GVGBattleInfoVO;
                if (gvgInfoVO.battle != null)
                {
                    gvgInfoVO.battle.gvgBattle = gvgInfoVO.battle.classInfo;
                }
                if (!isActive)
                    Push(false);
                innerView.SetGvGContent(gvgInfoVO.battle);
                innerView.PVPMODE = PVPMode.PVP_GVG;
                break;
            case "gvg_quest_battle_info":
                ModuleStackProxy moduleProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                string curMediatorName = moduleProxy.PeekModule();
                VersusAnimMediator versusMedi = ApplicationFacade.Instance.RetrieveMediator("VersusAnimMediator") as VersusAnimMediator;
                if (curMediatorName == versusMedi.GetModuleName())
                {
                    Pop(false);
                }
                newGvgInfoVo = notification.Body as NewGVGBattleInfoVO;
                if(newGvgInfoVo.battle != null)
                {
                   newGvgInfoVo.battle.gvgBattle = newGvgInfoVo.battle.classInfo; 
                }
                if (!isActive)
                    Push(false);
                innerView.SetGvGContent(newGvgInfoVo.battle);
                // New GvG fights start their battle music here; the other modes keep whatever
                // music is playing.
                SoundHelper.PlayBG("MUS/GvG/Battle", true);
                innerView.PVPMODE = PVPMode.PVP_GVG_NEW;
                break;
			case "get_castle_siege_encounter_battle_info_ok":
				castleEncounterBattleVO = notification.Body as CastleSiegeEncounterBattleVO;
				if (!isActive)
					Push(false);
				
				innerView.SetCastleBattleSiegeContent(castleEncounterBattleVO.battle);
				innerView.PVPMODE = PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER;
				break;
			
			case "get_castle_siege_encounter_npc_battle_info_ok":
				castleEncounterBattleVO = notification.Body as CastleSiegeEncounterBattleVO;
				if (!isActive)
					Push(false);
				
				innerView.SetCastleBattleSiegeContent(castleEncounterBattleVO.battle);
				innerView.PVPMODE = PVPMode.PVP_CASTLE_NPC_ENCOUNTER;
				break;
			
			case "get_castle_siege_encounter_garrison_battle_info_ok":
				castleEncounterBattleVO = notification.Body as CastleSiegeEncounterBattleVO;
				if (!isActive)
					Push(false);
				
				innerView.SetCastleBattleSiegeContent(castleEncounterBattleVO.battle);
				innerView.PVPMODE = PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER;
				break;
			
            case "restart_game":
                innerView.OnFatalError();
                break;
		}
		
		// Runs only when this notification first activated the module. A replay resends the stored
		// notification while the module is already active, so the stored replay data and canSave
		// stay as they were.
		if (!wasActive && isActive) {
            BaseVO vo = notification.Body as BaseVO;
            if (vo != null) {
                // Saving is turned off when the fight itself came from a loaded replay or a war
                // report.
                innerView.canSave = vo.action != "ReplayService.load"
                    && vo.action != "DuelService.warReport";
            }
			replayNotification = notification.Name;
			replayObject = notification.Body;
		}
	}
	
	public override void OnModuleSwitchedIn ()
	{
		MainContainer.HideSideBar(true);
		SetBackground();
	}

    public override void OnModuleSwitchedOut()
    {
        // gvgInfoVO stays set once a GvG fight has loaded, because nothing here clears it, so
        // every later switch-out plays the battleground music.
        if (gvgInfoVO == null)
        {
            SoundHelper.PlayDefaultBG();
        }
        else
        {
            SoundHelper.PlayBG("MUS/GvG/Battleground", true);
        }
    }

	private void SetBackground()
	{
		// Only a boss-tower fight with a non-empty battleBg changes the background.
		if (pvpInfoVO != null && pvpInfoVO.bossTowerMapInfo != null &&
		    !string.IsNullOrEmpty(pvpInfoVO.bossTowerMapInfo.battleBg))
		{
			MainContainer.SetOTABackground(pvpInfoVO.bossTowerMapInfo.battleBg, true);
		}
	}
	
	public void OnPkSave(object sender, SimpleEventArgs args)
	{
		BattleReplayProxy proxy = Facade.RetrieveProxy("BattleReplayProxy") as BattleReplayProxy;
		proxy.GetAll(BattleReplayEditMode.Save);
	}
	
	public void OnPkReplay(object sender, SimpleEventArgs args)
	{
		// With no recorded fight, replay behaves the same as ending the fight.
		if(string.IsNullOrEmpty(replayNotification) || replayObject == null) {
			this.OnPkEnd(sender, args);
		} else
		    SendNotification(replayNotification, replayObject);
	}
	
	public void OnPkEnd(object sender, SimpleEventArgs args)
	{
		// The fight module leaves the stack before any result notification is sent.
		Pop(false);

		// A won boss-tower fight in arena mode shows the boss-tower reward instead of the arena
		// result screen.
		if (innerView.PVPMODE == PVPMode.PVP_ARENA && pvpInfoVO != null && pvpInfoVO.bossTowerMapInfo != null && pvpInfoVO.battle.winner == "self")
		{
			SendNotification ("show_boss_tower_reward", pvpInfoVO.bossTowerMapInfo);
		}	  
		else {
		if (innerView.PVPMODE == PVPMode.PVP_GVG)
		{
			// A buildInfo.status of 0 marks the building conquered; any other value marks the
			// attack as failed.
			gvgInfoVO.buildInfo.state = gvgInfoVO.buildInfo.status == 0
				? GvGBuildingDetailState.BATTLE_END_CONQUERED
					: GvGBuildingDetailState.BATTLE_END_ATTACK_FAIL;
			SendNotification("module_gvgBattleBuildingInfo", gvgInfoVO.buildInfo);
			SendNotification("module_gvg_attack_result", gvgInfoVO);
		}
        else if (innerView.PVPMODE == PVPMode.PVP_GVG_NEW)
        {
            SendNotification("module_new_gvg_result_show", newGvgInfoVo);
        }
		else if (innerView.PVPMODE == PVPMode.PVP_ARENA)
			SendNotification("pvp_battle_result_loaded",pvpInfoVO);
		else if (innerView.PVPMODE == PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER)
			SendNotification("castle_siege_encounter_battle_result_loaded",castleEncounterBattleVO);
		else if (innerView.PVPMODE == PVPMode.PVP_CASTLE_NPC_ENCOUNTER)
			SendNotification("castle_siege_encounter_battle_npc_result_loaded",castleEncounterBattleVO);
		else if (innerView.PVPMODE == PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER)
			SendNotification("castle_siege_encounter_battle_garrison_result_loaded",castleEncounterBattleVO);
		}

		// Resetting here makes PVP_ARENA the mode for the next fight unless its info handler sets
		// another.
		innerView.PVPMODE = PVPMode.PVP_ARENA;
	}
	
	public void OnPkSkip(object sender, SimpleEventArgs args)
	{
		ApplicationProxy proxy = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
		proxy.SendCommonBILog("Skip_fighting_PVP");
	}
	
	public PlayerFightingPanelView innerView
	{
		// Gives null if the view component is not a PlayerFightingPanelView.
		get { return ViewComponent as PlayerFightingPanelView;}
	}
}
