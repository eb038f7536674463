/*
 * A PureMVC mediator that links CastleEnterStateView to CastleSiegeProxy. It registers itself as
 * the view's action handler, so button actions reach handleAction and become proxy requests or
 * view changes. Proxy results come back as notifications that fill the view, push or pop it, or
 * refresh it after battles. Switching in resets the shared CastleBaseView.viewType and requests
 * castle status when the view holds no data. Switching out clears that data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class CastleEnterStateMediator : GameModuleMediator {
    public const string NAME = "CastleEnterStateMediator";
    public CastleEnterStateMediator(CastleEnterStateView view) : base(NAME, view)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        // Routes the view's actions into handleAction below.
        this.innerView.actionHandler = this;
    }

    public override string GetModuleName()
    {
        return "module_castle_enter_state";
    }

    public override void OnModuleSwitchedIn()
    {
        CastleBaseView.viewType = CastleBaseView.CastleEnterStateViewType.MAIN;
        MainContainer.SetOTABackground("bg_castle_enter_main", true);
        MainContainer.DisableTouch(false);
        // Fetches status only when the view has no data, passing no completion handler.
        if (innerView != null && innerView.GetData() == null)
        {
            innerProxy.getEnterCastleStatus(innerView.GetCastleId().ToString(), null);
        }
       
    }

    public override void OnModuleSwitchedOut()
    {
        CastleBaseView.viewType = CastleBaseView.CastleEnterStateViewType.MAIN;
        if (innerView != null)
        {
            // Clearing the data here makes the next switch-in fetch fresh status through the check
            // above.
            innerView.ResetData();
        }
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notiList = base.ListNotificationInterests();
        notiList.Add("module_castle_enter_state");
        notiList.Add("module_castle_npc_battle_result");
        notiList.Add("module_castle_garrison_battle_result");
        notiList.Add("notification_back_castle_mini_map");
        notiList.Add("notification_close_castle_enter_state");
        return notiList;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_castle_enter_state":
                // If the body is not a CastleInfoVO, the view keeps its content, but the fade
                // still runs and the view may still be pushed.
                CastleInfoVO vo = notification.Body as CastleInfoVO;
                if (vo != null)
                {
                    innerView.SetContent(vo);
                }
                MainContainer._instance.StartCoroutine("ScreenFadeOut", 1f);
                // Pushes only when the view is not already active, so it is not pushed twice.
                if (!innerView.gameObject.activeInHierarchy)
                {
                    Push(false);
                }
                break;
            case "module_castle_npc_battle_result":
                CastleSiegeEncounterBattleVO npcBattleData = notification.Body as CastleSiegeEncounterBattleVO;
                // Status is refetched either way. A won fight completes in
                // npcBattleResultStatus_completedHandler, and a lost one goes back through the
                // difficulty-selection handler.
                if (npcBattleData.combatSucc)
                {
                    innerProxy.getEnterCastleStatus(GetCastleId().ToString(), innerProxy.npcBattleResultStatus_completedHandler);
                }
                else
                {
                    innerProxy.getEnterCastleStatus(GetCastleId().ToString(), innerProxy.npcBattleResultSelectDifficultyStatus_complete);
                }
                break;
            case "module_castle_garrison_battle_result":
                innerProxy.getEnterCastleStatus(GetCastleId().ToString(), innerProxy.updateGarrisonsBattleResultStatus_complete);
                break;
            case "notification_back_castle_mini_map":
                // Resets the view type before fetching the castle list, whose result goes to
                // popAndGetCastle.
                CastleBaseView.viewType = CastleBaseView.CastleEnterStateViewType.MAIN;
                innerProxy.getCastles(innerProxy.popAndGetCastle);
                break;
            case "notification_close_castle_enter_state":
                if (innerView.gameObject.activeInHierarchy)
                {
                    Pop(true);
                }
                break;
        }
    }

    public override void handleAction(string action, object data, object sender)
    {
        // Action data may carry a CastleInfoVO. Otherwise the castle id comes from the view, and
        // an empty id cancels the action.
        CastleInfoVO vo = data as CastleInfoVO;
        string castleId;
        if (vo == null)
        {
            castleId = innerView.GetCastleId().ToString();
        }
        else
        {
            castleId = vo.castleId.ToString();
        }
        if (string.IsNullOrEmpty(castleId))
        {
            return;
        }
        switch (action)
        {
            case "ac_claim":
                innerProxy.claim(castleId);
                break;
            case "ac_declare":
                innerProxy.declareWar(castleId);
                break;
            case "ac_upgrade_wall":
            case "ac_upgrade_gate":
            case "ac_upgrade_troop":
                // sender must be the GameObject holding the CastleDefenseItemView. Its type
                // chooses which upgrade view opens.
                CastleDefenseItemView itemView1 = (sender as GameObject).GetComponent<CastleDefenseItemView>();
                innerView.SetUpgradeNPC(itemView1.type);
                break;
            case "ac_upgrade_garrison":
                innerView.SetGarrisonInfoView();
                break;
            case "ac_fight_wall":
            case "ac_fight_gate":
            case "ac_fight_troop":
                CastleDefenseItemView itemView = (sender as GameObject).GetComponent<CastleDefenseItemView>();
                // The target type is set on the difficulty mediator before the status request,
                // whose reply is handled by getSelectDifficultyData_completedHandler. These fight
                // cases use the view's castle id rather than the one taken from the action data.
                CastleSelectDifficultMediator select = ApplicationFacade.Instance.RetrieveMediator("CastleSelectDifficultMediator") as CastleSelectDifficultMediator;
                select.SetDefenseItemType(itemView.type);
                innerProxy.getEnterCastleStatus(GetCastleId().ToString(), innerProxy.getSelectDifficultyData_completedHandler);
                break;
            case "ac_fight_garrison":
                innerProxy.getVSInfoGarrison(castleId);
                break;
            case "ac_fight_boss":
                innerProxy.ViewCastleBoss(castleId);
                break;
            case "ac_update_status":
                innerProxy.getEnterCastleStatus(castleId, innerProxy.enterCastleState_completedHandler);
                break;
            case "ac_castle_battle_fte":
                SendNotification("fte_command_msg", "fte_command_currency_castle_siege_battle");
                break;
        } 
    }

    /// <summary>
    /// Looked up from the facade on every access rather than cached.
    /// </summary>
    public CastleSiegeProxy innerProxy
    {
        get
        {
            return ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
        }
    }

    public new CastleEnterStateView innerView
    {
        get
        {
            return ViewComponent as CastleEnterStateView;
        }
    }

    /// <summary>
    /// Returns 0 when no view is attached.
    /// </summary>
    public int GetCastleId()
    {
        if (innerView != null)
        {
            return innerView.GetCastleId();
        }
        return 0;
    }

    private static Dictionary<string, int> dimensionMap1;

    private static Dictionary<string, int> dimensionMap2;

}
