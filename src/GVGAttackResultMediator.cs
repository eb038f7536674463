/*
 * Drives the attack-result screen for a guild battle. It listens for a player-attack result and a
 * building-attack result, keeps the incoming GVGBattleInfoVO, fills GVGAttackResultView and pushes
 * the module. Close and stop-animation requests come back from the view through handleAction,
 * because the constructor makes this mediator the view's action handler. Closing broadcasts
 * refresh notifications that carry the kept battle info, then clears it and pops the module.
 * Switching in loads the view's atlas texture and switching out reverts it, so the two steps stay
 * paired.
 */
using PrivetorLab.Core;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class GVGAttackResultMediator : GameModuleMediator
{
    public new const string NAME = "GVGAttackResultMediator";
    public const string ACTION_STOP_ANI = "stop_ani";

    private GVGBattleInfoVO battleInfo;

    public GVGAttackResultMediator(GVGAttackResultView view) : base(NAME, view)
    {
        // Routes the view's close and stop-animation requests into handleAction below.
        innerView.actionHandler = this;
    }

    public new GVGAttackResultView innerView
    {
        get
        {
            return ViewComponent as GVGAttackResultView;
        }
    }

    public override string GetModuleName()
    {
        return "module_gvg_attack_result";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();    
        innerView.InitResources() ;            
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notis = base.ListNotificationInterests();

        notis.Add("module_gvg_attack_result");
        notis.Add("module_gvg_attack_building_result");

        return notis;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_gvg_attack_result":        //普通玩家攻占结果
                GVGBattleInfoVO battleInfo = notification.Body as GVGBattleInfoVO;
                // The body is stored before the check, so a body that fails it, or null, still
                // replaces the info that close later broadcasts.
                this.battleInfo = battleInfo;
                if (battleInfo != null && battleInfo.attackResult != null)
                {
                    // true marks a player fight, so the view shows the enemy player panel and
                    // IsBuildingAttackResult becomes false.
                    innerView.SetContent(battleInfo, true);
                    Push(true);
                }

                break;

            case "module_gvg_attack_building_result":       //攻占建筑结果
                GVGBattleInfoVO battleBuildingInfo = notification.Body as GVGBattleInfoVO;
                this.battleInfo = battleBuildingInfo;
                if (battleBuildingInfo != null && battleBuildingInfo.buildInfo != null)
                {
                    // false switches the view to the building panel and makes
                    // IsBuildingAttackResult true, which close uses to send the extra building
                    // refresh.
                    innerView.SetContent(battleBuildingInfo, false);
                    Push(true);
                }
                break;
        }
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "action_close":
                        ModuleStackProxy stackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                        string curModuleName = stackProxy.PeekModule();
                        if(curModuleName != GetModuleName())
                        {
                            // donot need handle action_close when mediator is not top mediator.
                            return;
                        }
                         
                        SendNotification("fte_command_msg", "fte_command_gvgbattle_end");
                        // Both refresh notifications go out before battleInfo is cleared below, so
                        // listeners receive the current result.
                        SendNotification("module_gvg_battle_result_refreshlp", battleInfo);
                        if (innerView.IsBuildingAttackResult) SendNotification("module_gvg_battle_result_refresh_enemy_building_lp", battleInfo);
                        // A final result asks GvGProxy for the overall battle result before
                        // popping; otherwise the fixed background is released first.
                        if (battleInfo != null && battleInfo.finalResult)
                        {
                            GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
                            proxy.GetGvGBattleResult(false, false);
                            battleInfo = null;
                            Pop(true);
                        }
                        else
                        {
                            MainContainer.SetFixedBackground(false);
                            battleInfo = null;
                            Pop(true);
                        }

                break;

                // Snaps the level bar to its end state; the view raises this from its StopAni
                // handler.
                case ACTION_STOP_ANI:
                    if(innerView != null)
                    {
                        innerView.StopClassLevelAni();
                    }
                break;
        }
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();

        // With the FTE server enabled, this tells the FTE flow that the attack-result screen has
        // gone.
        if (DServerConnection.enableFTEServer)
        {
            SendNotification("fte_command_msg", "fte_command_gvgbattle_attack_result");
        }

        innerView.ReleaseResources();
    }
}
