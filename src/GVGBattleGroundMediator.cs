/*
 * Runs the guild-battle battleground screen: it turns facade notifications into updates on a
 * lazily built GVGBattleGroundView and sends notifications back out for navigation, side-bar
 * buttons and FTE hints. A data reply rebuilds the screen, pushes the module, starts the
 * battleground music and records whether a report is ready. Later replies refresh life points,
 * damage, action points, scores and the building-info drop-down in place. Nearly every view access
 * goes through innerView, which instantiates the prefab when no view exists. OnClose destroys that
 * view, so the next access builds a fresh one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;

public class GVGBattleGroundMediator : GameModuleMediator
{
	/// <summary>
	/// Hides the base NAME with new, so the constructor registers this mediator under its own name.
	/// </summary>
	public new const string NAME = "GVGBattleGroundMediator";

	/// <summary>
	/// Cached prefab used by innerView; OnClose clears it, so the next view after a close is loaded
	/// again from Resources.
	/// </summary>
	UnityEngine.Object ViewPrefab = null;
    /// <summary>
    /// After the FTE class pick this holds the enemy-table index, not the player's choice, and
    /// ProcessHintObject passes it to GetFTETarget.
    /// </summary>
    int fteSelectClass = 0;
    /// <summary>
    /// Mirrors IsReportReady from the last full data reply; UpdateButtonState uses it to show the
    /// report button or the mvp button.
    /// </summary>
    bool hasReport = false;

	public GVGBattleGroundMediator(GVGBattleGroundView view)
		: base(NAME, view)
	{
	}

	public override string GetModuleName()
	{
		return "module_gvg_battle_ground";
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override void OnModuleSwitchedIn()
	{
        // In FTE mode the FTE command and the hide-indicator request go out before the view is
        // touched; the button state and indicator are then set after the base switch-in.
        MainContainer.SetBackground();
        if(DServerConnection.enableFTEServer){
            SendNotification("fte_command_msg", "fte_command_gvgbattleground");
            SendNotification("module_gvg_base_hide_indicator");
        }
		innerView.TopBar.RefreshFlags();
		base.OnModuleSwitchedIn();
		UpdateButtonState();
		innerView.UpdateIndicator();
	}

	public override void OnModulePopup()
	{
		// A popup over this module tears the view down entirely rather than hiding it.
		OnClose ();
	}

    public override IList<string> ListNotificationInterests()
    {
        // Extends the base list rather than replacing it; HandleNotification also calls the base
        // first, so base-level names keep working.
        IList<string> list = base.ListNotificationInterests();

        list.Add("notification_gvg_battle_ground_data_reply");
        list.Add("notification_refresh_gvg_battle_ground_data_reply");
        list.Add("module_gvgBattleBuildingInfo");
        list.Add("notification_gvgUseHealthPack");
        list.Add("fte_ping_hint_object");
        list.Add("notification_exit_gvg_battle_ground");
        list.Add("notification_exit_gvg_battle_ground_reply");
        list.Add("FTE_GVGBATTLE_USE_POTION");
        list.Add("FTE_GVGBATTLE_STARTFOCUS");
        list.Add("fte_gvg_battle_showclass");
        list.Add("fte_gvg_battle_selectclass");
        list.Add("notification_gvg_mvp");
        list.Add("gvg_attack_building_result_anim");
        list.Add("module_gvg_battle_result_refreshlp");
        list.Add("notification_gvg_mvp_reslut");
        list.Add("getGvGBattleInfoFaild");
        list.Add("module_gvg_battle_result_refresh_enemy_building_lp");
		list.Add("gvg_battle_finished");
        list.Add("getGvGBattleFaild");
        list.Add("module_gvg_base_show_indicator");
        list.Add("module_gvg_base_hide_indicator");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
		case "module_gvg_battle_result_refresh_enemy_building_lp":
			{
				// Enemy life-point refresh; checkInFog is false here, so a building reaching zero
				// does not lift fog from its neighbours.
				GVGBattleInfoVO vo = notification.Body as GVGBattleInfoVO;

				if(vo != null){
					innerView.SetBuildingLifePoint(vo.buildInfo, vo.buildInfo.lp, false);
				}
			}
			break;

		case "getGvGBattleFaild":
		case "getGvGBattleInfoFaild":{
				// Both failure names carry a string array of at least two entries: an error code,
				// then a player id. An empty code becomes 0 and an empty id stays -1, which skips
				// the drop-down update.
				var msg = notification.Body as string[];
				if(msg == null || msg.Length < 2){
					break;
				}
				int code = 0;
				if(!string.IsNullOrEmpty(msg[0])){
					code = int.Parse(msg[0]);
				}
				if(code == 10354)
				{//该建筑无法进入
					int playerId = -1;
					if(!string.IsNullOrEmpty(msg[1])){
						playerId = int.Parse(msg[1]);
					}
					var dropDown = innerView.getDropDownView ("module_gvgBattleBuildingInfo");
					if(dropDown != null && playerId >= 0){
						var buildingInfo = dropDown as GvGBuildingInfo;
						if(buildingInfo != null){
							buildingInfo.SetPlayerDead(playerId);
						}
					}
				}
			}break;

        case "notification_exit_gvg_battle_ground":
            {
                // Switches the side bar to the guild module before destroying this view.
                ApplicationFacade.Instance.SendNotification("sideBarClick", "module_guild");
                OnClose();
            }
            break;
        case "gvg_battle_finished":
            innerView.TopBar.FinishBattle();
            break;
        case "notification_gvg_battle_ground_data_reply":
            GvGBattleGroundVO data = notification.Body as GvGBattleGroundVO;

            if (data != null)
            {
                // The stack is cleared before the new content is set and the module pushed, so
                // repeated data replies do not pile up stack entries.
                ClearStack(true);
                innerView.SetContent(data);

                Push();

                // play BGM
                SoundHelper.PlayBG("MUS/GvG/Battleground", true, 1);

                // Setting the flag before UpdateButtonState makes exactly one of the report and
                // mvp buttons visible.
                hasReport = data.IsReportReady;
                UpdateButtonState();
            }
            break;

        case "notification_refresh_gvg_battle_ground_data_reply":
            GvGBattleGroundVO br = notification.Body as GvGBattleGroundVO;

            if (br != null)
            {
                // Partial refresh: reuses the existing view instead of clearing the stack and
                // pushing again.
                innerView.RefreshContent(br);
            }
            break;

        case "module_gvgBattleBuildingInfo": {
            var dropDownView = innerView.getDropDownView("module_gvgBattleBuildingInfo");
            if (dropDownView != null)
            {
                var buildingInfo = dropDownView as GvGBuildingInfo;
                buildingInfo.SetContent(notification.Body);
            }
            else
            {
                innerView.ShowDropDownView("module_gvgBattleBuildingInfo", notification.Body);
            }
            break; }

        case "notification_gvgUseHealthPack": {
            var vo = notification.Body as GvGUseHealthPackVO;
            if (vo == null)
            {
                break;
            }
            SoundHelper.PlaySFX("SFX/GvG/HealthPotionUse", 1);
            var dd = innerView.getDropDownView("module_gvgBattleBuildingInfo");
            if (dd != null)
            {
                // The hospital count is updated only when the building-info panel is open, while
                // the top bar is always refilled to MaxLP and its potion counters refreshed.
                var b = (GvGBuildingInfo)dd;
                b.updateHospital(vo.healthPack);
            }
            innerView.TopBar.SetLP(innerView.TopBar.MaxLP, innerView.TopBar.MaxLP);
            innerView.TopBar.RefreshHospitalBloodBottle(vo.healthPack.healthPackNum, vo.healthPack.healthPackMaxNum, vo.healthPack.healthPackTimeInterval, vo.healthPack.timeBucket);
            break; }

        case "fte_ping_hint_object":
            ProcessHintObject(notification.Body as string);
            break;

        case "FTE_GVGBATTLE_USE_POTION":
            if (DServerConnection.enableFTEServer)
            {
                // FTE-only scripted values: a negative damage of 10000 and a potion tip of 5 out
                // of 10.
                innerView.TopBar.TakeDamage(-10000);
                innerView.TopBar.bloodBottleTip.SetCurValue(5, 10);
            }
            break;

        case "FTE_GVGBATTLE_STARTFOCUS":
            if (DServerConnection.enableFTEServer)
            {
                innerView.StartOverview();
            }
            break;

        case "fte_gvg_battle_showclass":
            {
                if (DServerConnection.enableFTEServer)
                {
                    innerView.ShowFTEDialog ();
                }
            }break;

        case "fte_gvg_battle_selectclass":
            {
                // The body must parse to 0–3 to index both tables. For body "2": the player class
                // is {1,3,2,4}[2] = 2, sent to the top bar and stored on the proxy. The enemy
                // index is {2,3,0,1}[2] = 0, kept in the field, and fteEnemyClass becomes 1. The
                // FTE attack step is then requested.
                fteSelectClass = int.Parse(notification.Body.ToString());
                int[] class_of_hero_in_player_guild = {1, 3, 2, 4};
                innerView.TopBar.SetClass(class_of_hero_in_player_guild[fteSelectClass]);

                GvGProxy s_aGvGProxy = (ApplicationFacade.Instance.RetrieveProxy (GvGProxy.NAME) as GvGProxy);
                int[] class_of_hero_in_enemy_guild = {2, 3, 0, 1};
                fteSelectClass = class_of_hero_in_enemy_guild[fteSelectClass];
                s_aGvGProxy.fteSelectClass = class_of_hero_in_player_guild[int.Parse(notification.Body.ToString())];
                s_aGvGProxy.fteEnemyClass = fteSelectClass+1;

                ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_command_gvgbattleground_attack");
            }break;
        case "notification_gvg_mvp":
            {
                GvGProxy s_aGvGProxy = (ApplicationFacade.Instance.RetrieveProxy (GvGProxy.NAME) as GvGProxy);
                // The MVP request and the result request below differ only in the first argument
                // passed to GetGvGBattleResult.
                s_aGvGProxy.GetGvGBattleResult(true, false);
            }break;

        case "notification_gvg_mvp_reslut":
            {
                GvGProxy s_aGvGProxy = (ApplicationFacade.Instance.RetrieveProxy (GvGProxy.NAME) as GvGProxy);
                s_aGvGProxy.GetGvGBattleResult(false, false);
            }break;
        case "gvg_attack_building_result_anim":{
                var vo = notification.Body as GVGBattleInfoVO;
                // With the panel open, its attack button is hidden and the damage played there;
                // otherwise the result is forwarded as module_gvg_attack_building_result. Action
                // points are updated in both cases.
                var dropDownView = innerView.getDropDownView("module_gvgBattleBuildingInfo") as GvGBuildingInfo;
                if (dropDownView != null)
                {
                    dropDownView.btnAttackBuilding.SetActive(false);
                    dropDownView.PlayDamage(vo);
                }
                else
                {
                    SendNotification("module_gvg_attack_building_result", vo);
                }
                
                innerView.TopBar.SetCurrentActionPoint(vo.curActionPoint);
            }break;
        case "module_gvg_battle_result_refreshlp":{
                GVGBattleInfoVO vo = notification.Body as GVGBattleInfoVO;

                if(vo != null){
                    if(vo.attackResult != null){
                        // damageReceive arrives as a string and is parsed as a float; GuildScore
                        // is read at indices 0 and 1, one per guild.
                        innerView.TopBar.TakeDamage(float.Parse(vo.attackResult.damageReceive));
                    }
                    innerView.TopBar.SetCurrentActionPoint(vo.curActionPoint);
                    if(vo.attackResult != null){
                        innerView.TopBar.SetScore(vo.attackResult.GuildScore[0], vo.attackResult.GuildScore[1]);
                    }
                    if(vo.buildInfo != null){
                        innerView.SetBuildingPlayerNum(vo.buildInfo, false);
                    }
                }
            }break;
        case "module_gvg_base_show_indicator":
            // Guarded by isActive because touching innerView instantiates a view whenever none
            // exists.
            if (isActive)
            {
                innerView.ShowIndicator(true);
            }
            break;
        case "module_gvg_base_hide_indicator":
            if (isActive)
            {
                innerView.ShowIndicator(false);
            }
            break;
        }
    }

    /// <summary>
    /// Maps an FTE hint key to the UI object it points at and answers on an fte_pong_*
    /// notification. The defence tab and attack button are sent only while the building-info panel
    /// is open, the enemy building is slot 4 of EnemySide, and unknown keys do nothing.
    /// </summary>
    void ProcessHintObject(string hint)
    {
        if(hint == "gvg_battleground_time_score"){
            ApplicationFacade.Instance.SendNotification("fte_pong_hint_flash", innerView.TopBar.battleRemainTimeTip.gameObject);
            ApplicationFacade.Instance.SendNotification("fte_pong_hint_flash", innerView.TopBar.guildScore [0].gameObject);
            ApplicationFacade.Instance.SendNotification("fte_pong_hint_flash", innerView.TopBar.guildScore [1].gameObject);
        }else if(hint == "gvg_battleground_potion"){
            ApplicationFacade.Instance.SendNotification("fte_pong_hint_object", innerView.TopBar.bloodBottleTip.gameObject);
        }else if(hint == "gvg_battleground_enemy"){
            ApplicationFacade.Instance.SendNotification("fte_pong_hint_object", innerView.EnemySide.GetBuilding (4));
        }else if(hint == "gvg_battle_enemy_defensetab"){
            var dropDownView = innerView.getDropDownView("module_gvgBattleBuildingInfo");
            if(dropDownView != null){
                var buildingInfo = dropDownView as GvGBuildingInfo;
                ApplicationFacade.Instance.SendNotification("fte_pong_hint_no_change_pos", buildingInfo.togDefend.gameObject);
            }
        }else if(hint == "gvg_battle_enemy_target"){
            ApplicationFacade.Instance.SendNotification("fte_pong_hint_no_change_pos", innerView.GetFTETarget(fteSelectClass));
        }else if(hint == "gvg_battle_enemy_building"){
            var dropDownView = innerView.getDropDownView("module_gvgBattleBuildingInfo");
            if(dropDownView != null){
                var buildingInfo = dropDownView as GvGBuildingInfo;
                ApplicationFacade.Instance.SendNotification("fte_pong_hint_no_change_pos", buildingInfo.btnAttackBuilding);
            }
        }
    }

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
        // Restores the default music after the base switch-out, undoing the battleground BGM
        // started on the data reply.
        SoundHelper.PlayDefaultBG();
	}

	public GVGBattleGroundView innerView {
		get {
			// Builds the view on first access: it keeps the prefab's own z, parents the view under
			// the main root panel and resets the scale to 1. It then stores the view as
			// ViewComponent, so later reads return the same instance until OnClose.
			if (ViewComponent == null) {
				if(ViewPrefab == null){
                    ViewPrefab = Resources.Load("Prefabs/GVG/GVGBattleGround");
				}
				GameObject obj = (GameObject)GameObject.Instantiate(ViewPrefab);
				float z = obj.transform.localPosition.z;
				obj.transform.parent = MainContainer._instance.RootPanel.gameObject.transform;
				obj.transform.localPosition = new Vector3(0, 0, z);
				obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				GVGBattleGroundView view = obj.GetComponent<GVGBattleGroundView>();

				ViewComponent = view;

				MainContainer.ShowScreenMask(showmask: false, modal: false, grey: false, dic: null, tw: null, opacity: 0.6f);
			}

			return ViewComponent as GVGBattleGroundView;
		}
	}

	public void OnClose()
	{
		// Releases capture before destroying, then clears ViewComponent so innerView rebuilds on
		// next use; the prefab reference is dropped so UnloadUnusedAssets can free it.
		GVGBattleGroundView view = ViewComponent as GVGBattleGroundView;
		if(view != null){
            view.ReleaseCapture();

			GameObject.DestroyImmediate(view.gameObject);
			ViewComponent = null;
		}
		ViewPrefab = null;
        Resources.UnloadUnusedAssets ();
	}

    void SetButtonVisible(string tag, bool visible)
    {
        // Side-bar buttons are toggled by tag through notifications, not by direct references.
        if(visible)
            SendNotification("showSideToolBarByTag", tag);
        else
            SendNotification("hideSideToolBarByTag", tag);
    }

    void UpdateButtonState()
    {
        SetButtonVisible("report", hasReport);
        SetButtonVisible("mvp", !hasReport);
    }

    static Dictionary<string, int> alw = new Dictionary<string, int>
    {
        { "click-attack-melee-hero_Cube1", 1000 },
        { "click-attack-melee-hero_Cube2", 1000 },
        { "click-attack-melee-hero",       1000 },

        { "click-attack-ranged-hero_Cube1", 1000 },
        { "click-attack-ranged-hero_Cube2", 1000 },
        { "click-attack-ranged-hero",       1000 },

        { "click-attack-magic-hero_Cube1", 1000 },
        { "click-attack-magic-hero_Cube2", 1000 },
        { "click-attack-magic-hero",       1000 },

        { "click-attack-cleric-hero_Cube1", 1000 },
        { "click-attack-cleric-hero_Cube2", 1000 },
        { "click-attack-cleric-hero",       1000 },

        { "click-gvg-battleground-1_Cube1", 500 },

        { "click-gvg-battleground-exit_Cube1", 500 },

        { "click_gvg_battleground_switch_mod_Cube1", 500 },
        
        { "click-gvg-battleground-potion_Cube1", 1000 },
    };
}
