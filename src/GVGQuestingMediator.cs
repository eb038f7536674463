/*
 * Runs the GVG quest walk for one building. An enter message sets up the map, and a walk request
 * sends a move to the server. The move reply supplies the drops and a boss index, and view events
 * move a small state machine through the drop, the boss appearance, the boss battle and the end of
 * the step. enterData holds the current building and moveData the current step; moveData is
 * cleared at the end of each step so the next reply is accepted. materials and feat mirror server
 * values kept up to date by notifications. A final step opens the result module, and returning
 * from it refreshes the feat label.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class GVGQuestingMediator : GameModuleMediator
{
    public const string NAME = "GVGQuestingMediator";

    public enum GvGQuestingState
    {
        readyExplore,
        moving,
        dropItem,
        bossAppear,
        bossBattle,
        stageComplete,
        fadingOut,
    }
    /// <summary>
    /// Read by gvg_quest_beginWalk and OnRealSwitchedIn; if the module is switched back in during
    /// bossBattle or stageComplete, the matching end event is replayed.
    /// </summary>
    private GvGQuestingState state_;
    private GvGQuestEnterVO enterData;
    private GvGBuildingVO buildData;
    private GvGQuestMoveVO moveData;
    private int materials;

    private int feat;
    /// <summary>
    /// -1 means no boss for the current step; a move reply sets it from bIndex, and starting the
    /// boss battle sets it back to -1.
    /// </summary>
    private int appearBoss = -1;

    public GVGQuestingMediator(GVGQuestingView view) : base(NAME, view)
    {
        view.onViewEvent = OnViewEvent;
    }

    public static HashSet<string> unCompletedArea = new HashSet<string>(); 

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifications = base.ListNotificationInterests();
        notifications.Add("gvg_quest_move_reply");
        notifications.Add("gvg_quest_enter");
        notifications.Add("gvg_quest_beginWalk");
        notifications.Add("module_gvg_quest_back");
        notifications.Add("gvg_menu_option_quest_battle");
        notifications.Add("gvg_battle_feat_update");
        notifications.Add("gvg_battle_material_update");
        notifications.Add("payment_manifest");
        notifications.Add("useItemComplete");

        return notifications;
    }

    public override string GetModuleName()
    {
        return "module_gvg_quest";
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.HideSideBar(true);
        MainContainer.SetBackground(null);
        // Run as a coroutine on the view so that the side bar, music and state replay wait one
        // frame.
        questinglView.StartCoroutine(OnRealSwitchedIn());

        AssetPool.Instance.Release(AssetPoolId.CARD_640);
        SendNotification("notification_get_interstitial_ads");
    }

    public override void OnModuleSwitchedOut()
    {
        MainContainer.DisableTouch(false);
        MainContainer.SetCameraBackGround(UnityEngine.Color.black);
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "useItemComplete":
                ModuleStackProxy stackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                // Counts the item use only when this module is on top of the module stack; the
                // counter feeds the buy limit check in gvg_quest_beginWalk.
                if (stackProxy.PeekModule() == GetModuleName())
                {
                    GVGQuestProxy proxy = Facade.RetrieveProxy("GVGQuestProxy") as GVGQuestProxy;
                    proxy.RequestMaterial();

                    enterData.curMaterialsBuyCount++;
                }
                break;

            case "gvg_quest_enter":
                GVGQuestInfo info = notification.Body as GVGQuestInfo;
                enterData = info.mEnterVo;
                buildData = info.mBuildVo;
                
                // Clearing moveData lets the next move reply through the guard in
                // gvg_quest_move_reply.
                moveData = null;
                state_ = GvGQuestingState.readyExplore;
                // A repeated enter while the module is already active refreshes the content
                // without pushing the module again.
                if (!isActive) {
                    Push(false);
                    
                }
                materials = enterData.material;
                feat = enterData.gotFeat;

                questinglView.SetContent(enterData, buildData);
                questinglView.FadeInMap(buildData.questRes);
                ChangeMenu();
                break;

            case "gvg_quest_move_reply":
                // Only the first reply of a step is kept; moveData stays set until EndOneStep or a
                // new enter clears it.
                if (moveData != null)
                {
                    break; //已经收到前一步骤结果了
                }

                GvGQuestMoveVO body = notification.Body as GvGQuestMoveVO;
                moveData = body;
                materials = moveData.userGuildInfo.gvgMaterials;
                feat = moveData.userGuildInfo.gvgGotFeat;
                // The boss index is stored now and read again in ShowBossAppear once the drop
                // animation has finished.
                appearBoss = moveData.bIndex;

                questinglView.SetContent(moveData);
                break;

            case "gvg_quest_beginWalk":
                if (state_ == GvGQuestingState.fadingOut)
                {
                    return;
                }

                PlayerInfoProxy playerProxy = Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
                // Walking is allowed when the stock covers the cost exactly: materials 10 and
                // costMaterial 10 give 0, which passes.
                bool canMove = materials - enterData.costMaterial >= 0;
                if (canMove)
                {
                    questinglView.PlayAniBgShake(0);
                    MainContainer.HideSideBar(false);
                    // Touch stays disabled until ShowBossAppear turns it back on, or until the
                    // module is switched out.
                    MainContainer.DisableTouch(true);

                    LoadingScene.canDeeplinkShow = false;
                    GVGQuestProxy proxy = Facade.RetrieveProxy("GVGQuestProxy") as GVGQuestProxy;
                    proxy.Move(enterData.buildId.ToString());
                }
                else  // 体力不足
                {
                    // When curMaterialsBuyCount reaches maxMaterialsBuyCount, a notice naming the
                    // limit is shown; otherwise PreUseGVGMaterial is called on the player proxy.
                    if (enterData.curMaterialsBuyCount >= enterData.maxMaterialsBuyCount)
                    {
                        // 可使用药箱数量不足
                        ConfirmationVO vo = new ConfirmationVO(DataStr.getString("gvg2.notice.buyRecoverLimit", enterData.maxMaterialsBuyCount), string.Empty, 1, null, false);

                        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                    }
                    else
                    {
                        playerProxy.PreUseGVGMaterial();
                    }
                }

                break;

            case "module_gvg_quest_back":
                Pop(true);
                break;

            case "gvg_battle_feat_update":
                int updateCount = (int)notification.Body;
                // Feat updates are added to the running total, while the material update below
                // replaces the stored value.
                feat += updateCount;
                break;

            case "gvg_battle_material_update":
                int num = (int)notification.Body;
                materials = num;
                questinglView.RefreshMaterial(materials);
                break;
        }
    }

    public void ChangeMenu()
    {
    }
    
    public IEnumerator DisableMove()
    {
        // Side buttons tagged normal are turned off for 0.6 seconds after a step ends.
        MainContainer.EnableSideButtonByTag("normal", false);
        yield return new UnityEngine.WaitForSeconds(0.6f);
        MainContainer.EnableSideButtonByTag("normal", true);
    }

    public IEnumerator OnRealSwitchedIn()
    {
        yield return null;
        MainContainer.MoveUpSideBar("gvg_questing");
        ChangeMenu();

        SoundHelper.PlayBG("MUS/GvG/Battleground", true, (int)SoundHelper.GroupAction.REPLACE);

        switch (state_)
        {
            case GvGQuestingState.readyExplore:
                break;
            case GvGQuestingState.bossBattle:
                OnViewEvent("EndBattleBoss");
                break;
            case GvGQuestingState.stageComplete:
                OnViewEvent("EndOneStep");
                break;
        }
    }

    public void OnViewEvent(string e)
    {
        switch (e)
        {
            // If the move reply has not arrived yet, moveData is null, so no feat drop and no
            // delay info are shown, but the item animation still plays.
            case "StopWalk":
                state_ = GvGQuestingState.dropItem;

                ShowDropItem();
                if (moveData != null)
                {
                    questinglView.SetDelayInfo(moveData, enterData.totalStep);
                }
                break;
            case "EndItemAnim":
                state_ = GvGQuestingState.bossAppear;
                ShowBossAppear();
                break;
            case "EndBossAppear":
                // A boss index other than -1 starts the versus battle for this building; the
                // bossBattle state lets OnRealSwitchedIn run EndBattleBoss when the module is
                // switched back in.
                if (appearBoss != -1)
                {
                    NewGvGProxy gvgProxy = Facade.RetrieveProxy("NewGvGProxy") as NewGvGProxy;
                    gvgProxy.GvGEnterVersusPlayer(enterData.buildId, "gvg_quest");

                    appearBoss = -1;
                    state_ = GvGQuestingState.bossBattle;
                }
                else
                {
                    OnViewEvent("EndBattleBoss");
                }

                break;

            case "EndBattleBoss":

                // Without a move reply the step just ends; with a reply, isFinal 1 ends the quest
                // with a win sent to the result module.
                if (moveData == null)
                {
                    OnViewEvent("EndOneStep");
                }
                else
                {
                    if (moveData.isFinal == 1)
                    {
                        NewGVGBattleInfoVO battleInfo = new NewGVGBattleInfoVO();
                        battleInfo.battle = new BattleInfoVO();
                        // Winner "self" keeps the result mediator from skipping the screen;
                        // battleReward 0 with a positive buildReward gives one building row at y
                        // 0.
                        battleInfo.battle.winner = "self";
                        battleInfo.battleReward = 0;
                        battleInfo.buildingReward = moveData.buildReward;
                        battleInfo.isFinal = 1;

                        SendNotification("module_new_gvg_result_show", battleInfo);

                        //一定跳结算界面
                        state_ = GvGQuestingState.stageComplete;
                    }
                    else
                    {
                        OnViewEvent("EndOneStep");
                    }
                }
                break;

            case "EndOneStep":
                state_ = GvGQuestingState.readyExplore;

                MainContainer.MoveUpSideBar("gvg_questing");
                ChangeMenu();

                questinglView.StartCoroutine(DisableMove());
                // Clearing moveData opens the move reply guard again for the next step.
                moveData = null;
                break;

            case "OnFadeOutEnd":
                UnityEngine.Debug.LogError("gvg quest doest not has OnFadeOutEnd callback");
                break;
        }
    }

    private void EnterOpenSquadFTE(PlayerInfo info)
    {
        if (info == null)
        {
            return;
        }
        // Sends the squad tutorial command matching maxSquad 2 or 3; other values and a null info
        // send nothing.
        if (info.maxSquad == 2)
        {
            SendNotification("fte_command_msg", "fte_command_squad_2");
        }
        if (info.maxSquad == 3)
        {
            SendNotification("fte_command_msg", "fte_command_squad_3");
        }
    }

    public void ShowDropItem()
    {
        if (moveData != null)
        {
            if (moveData.dropFeat != 0)
            {
                questinglView.SetItem("feat", moveData.dropFeat);
            }
        }
        questinglView.PlayItemAnim();
    }

    public void ShowBossAppear()
    {
        MainContainer.DisableTouch(false);
        if (moveData != null)
        {
            // A move reply replaces appearBoss with its bIndex; without a reply the stored value
            // is used as it is.
            appearBoss = moveData.bIndex;
        }
        if (appearBoss != -1)
        {
            questinglView.ShowBossAppear(appearBoss);
        }
        else
        {
            OnViewEvent("EndBattleBoss");
        }
    }
    public GVGQuestingView questinglView
    {
        get
        {
            // Null when the view component is not a GVGQuestingView.
            return ViewComponent as GVGQuestingView;
        }
    }

    public void PlayQuestSound(string soundName)
    {
        //背景音乐
        if (SoundHelper.PlayBG(soundName, true, (int)SoundHelper.GroupAction.REPLACE)) return;

        // Used only when PlayBG returns false for soundName.
        SoundHelper.PlayBG("AMB/Quest/Mountain", true, (int)SoundHelper.GroupAction.REPLACE);
    }

    public override void OnModuleReturned(string lastModule)
    {
        // Only a return from the result module refreshes the feat label, using the total built up
        // from the enter, move and feat update notifications.
        if (lastModule == "module_new_gvg_result" && questinglView != null)
        {
            questinglView.RefreshFeat(feat);
        }
    }
}
