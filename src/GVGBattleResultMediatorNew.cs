/*
 * Mediator for the GVG result module, driven by the show notification and by the close action from
 * its view. On show it keeps the NewGVGBattleInfoVO. A battle the player did not win goes straight
 * back to the quest module; otherwise the module is pushed and the view gets a reward object
 * copied from the battle and building rewards. The "ok" notification and the view's "close" action
 * both leave the same way: a final battle returns to the quest module, and any other battle pops
 * this module.
 */
using System.Collections.Generic;

using PureMVC.Interfaces;
using UnityEngine;

public class GVGBattleResultMediatorNew : GameModuleMediator {

    public const string NAME = "module_gvgresult_new";

    public GVGBattleResultViewNew m_gvgResultView;

    private NewGVGBattleInfoVO battleInfo;

    public GVGBattleResultMediatorNew(GVGBattleResultViewNew view)
        : base(NAME, view) {
        m_gvgResultView = view;
        // Setting itself as the view's action handler is what routes the view's Close into
        // handleAction below.
        m_gvgResultView.mActionHandler = this;
    }

    public override string GetModuleName()
    {
        // This string, not NAME, is what GVGQuestingMediator.OnModuleReturned compares against to
        // refresh the feat total.
        return "module_new_gvg_result";
    }


    public override void HandleNotification(INotification notification) {
        base.HandleNotification(notification);
        switch (notification.Name) {
            case "module_new_gvg_result_show":
                battleInfo = notification.Body as NewGVGBattleInfoVO;
                // Any winner value other than "self" skips the result screen entirely.
                if (battleInfo.battle.winner != "self") {
                    JumpToGuildMain();
                    break;
                }
                            
                Push(false);
                NewGVGRewardVO newData = new NewGVGRewardVO();

                newData.battleReward = battleInfo.battleReward;
                newData.buildingReward = battleInfo.buildingReward;

                newData.isFinal = battleInfo.isFinal;

                m_gvgResultView.SetContent(newData);
                break;

            case "module_new_gvg_battle_result_ok":

                // battleInfo is only assigned by the show notification, so this case depends on
                // that notification having arrived first.
                int isFinal = battleInfo.isFinal;
                if (isFinal == 1)
                {
                    JumpToGuildMain();
                }
                else
                {
                    Pop(true);
                }

                break;

            default:
                break;
        }
    }

    private void JumpToGuildMain()
    {
        HashSet<string> set = new HashSet<string>();
        // The set holds only the quest module's name, which is the module JumpToGuildMain goes
        // back to.
        set.Add("module_gvg_quest");

        Pop(set, true, true);
    }


    public override IList<string> ListNotificationInterests() {
        IList<string> notifications = base.ListNotificationInterests();
        notifications.Add("module_new_gvg_result_show");
        notifications.Add("module_new_gvg_battle_result_ok");

        return notifications;
    }

    public override void handleAction(string action, object data, object sender) {
        switch (action) {
            case "close":

                int isFinal = battleInfo.isFinal;
                if (isFinal == 1)
                {
                    JumpToGuildMain();
                }
                else
                {
                    Pop(true);
                }
                break;
        }
    }

    public override void OnModuleSwitchedIn() {
        base.OnModuleSwitchedIn();

        SoundHelper.PlayBG("MUS/GvG/Battleground", true, (int)SoundHelper.GroupAction.REPLACE);

        MainContainer.SetBackground("Bg/bg_deck");
    }

    public override void OnModuleSwitchedOut() {
        base.OnModuleSwitchedOut();

    }
    public override void OnModuleReturned(string lastModule) {
    }
}
