/*
 * Mediates the guild boss module. It receives boss view and battle notifications, pushes or pops
 * the module, fills GuildBossView and reacts to its actions. When a notification carries a result,
 * it pops itself and forwards the result to module_guild_boss_result. bossData, battleData and
 * childBossData hold the latest server data, so ReEnterBoss, ViewStatus, ContinueFight and
 * OnBattleEnd need the matching notification or fight to come first. The static bKeepAmbientMusic
 * flag is shared with GuildBossResultMediator to keep the ambient sound across a trip to the
 * result screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrivetorLab.Core;

public class GuildBossMediator : GameModuleMediator {

    public const string NAME = "GuildBossMediator";

    private ViewBossVO bossData;
    private GuildBossBattle battleData;

    private ChildBossVO childBossData;

    public GuildBossMediator(GuildBossView view) : base(NAME, view)
    {
        // The mediator becomes the view's action handler, and OnBattleEnd runs whenever the view
        // raises pkEndHandler.
        view.actionHandler = this;
        view.pkEndHandler += OnBattleEnd;
    }

    /// <summary>
    /// Set by GuildBossResultMediator when the module below the result screen is module_guild_boss.
    /// While true, switching out does not stop the ambient sound, and the next switch in does not
    /// restart it.
    /// </summary>
    public static bool bKeepAmbientMusic = false;

    public override string GetModuleName()
    {
        return "module_guild_boss";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }


    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("module_guild_boss");
        list.Add("module_guild_boss_battle");
        list.Add("userInfoUpdate");
        return list;
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground(null);
        MainContainer.HideSideBar(true);
        if (!bKeepAmbientMusic)
        {
            SoundHelper.StopBG();
            SoundHelper.PlaySFX("AMB/GuildRaid", 1);
        }
        // Reset after each switch in, so the skip covers one return only.
        bKeepAmbientMusic = false;
    }


    public override void OnModuleSwitchedOut()
    {
        if (!bKeepAmbientMusic)
        {
            SoundHelper.StopSFX("AMB/GuildRaid");
        }
    }

    public override void OnModuleReturned(string lastModule)
    {
        // Coming back from the deck manager asks for the boss again, which needs bossData from an
        // earlier module_guild_boss notification.
        if (lastModule == "module_deck_manager")
        {
            handleAction("ReEnterBoss",null,this);
        }
    }



    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_guild_boss":
                ViewBossVO data = notification.Body as ViewBossVO;
                if (data.result != null)
                {
                    // A result means the boss is finished here: this module leaves the stack if
                    // shown and the result module takes over.
                    if (isActive)
                    {
                        Pop(false);
                    }
                    SendNotification("module_guild_boss_result", data.result);
                }
                else
                {
                    bossData = data;
                    // openDialog is true only when the module was not already showing, so a
                    // refresh of an open screen passes false to SetContent.
                    bool open = bossData.openDialog = !isActive;
                    if(!isActive)
                    {
                        Push(false);
                    }
                    guildBossView.SetContent(data, open);
                    guildBossView.aBP.SetContent();
                }
                break;
            case "module_guild_boss_battle":
                GuildBossBattle battle = notification.Body as GuildBossBattle;
                // Chat is closed for every battle notification, with or without a result.
                ApplicationFacade.Instance.SendNotification("close_chat");
                if (battle.result != null)
                {
                    if(isActive)
                    {
                        Pop(false);
                    }
                    MainContainer.DisableTouch(false);
                    SendNotification("module_guild_boss_result", battle.result);
                }
                else
                {
                    battleData = battle;
                    guildBossView.SetBattle(battle);
                    // battleData is stored for OnBattleEnd, which reads its winner when the view
                    // signals the end.
                    SoundHelper.PlayBG("MUS/Guild/BossBattle", true, 1);
                }
                break;

            case "userInfoUpdate":
                if (isActive)
                {
                    // The refresh is delayed through FPSDisplay.SetTimeout with 10 and only runs
                    // when the module is showing.
                    FPSDisplay.SetTimeout(10, delegate()
                    {
                        this.guildBossView.aBP.SetContent();
                    });
                }
                break;
        }
    }


    public GuildBossView guildBossView
    {
        get { return ViewComponent as GuildBossView; }
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "BeginFight":
                ChildBossVO cBossVO = data as ChildBossVO;
                // With a positive costLimit the required BP is the smaller of limit and deck cost.
                // For example, limit 30, totalCost 50 and curBP 35 compare 35 with 30 and can
                // fight. With no limit, curBP must reach the full totalCost.
                bool canFight = false;
                if (cBossVO.costLimit > 0)
                {
                    canFight = PlayerInfoProxy.GetPlayerInfo().curBP>= System.Math.Min(cBossVO.costLimit,PlayerInfoProxy.GetPlayerInfo().totalCost);                    
                }
                else
                {
                    canFight = PlayerInfoProxy.GetPlayerInfo().curBP >= PlayerInfoProxy.GetPlayerInfo().totalCost;
                }
                if (!canFight)
                {
                    // If maxBP is below totalCost, even full BP could not pay, so only a tip is
                    // shown. Otherwise an item prompt is offered, and confirming it starts the
                    // fight without checking BP again.
                    if (PlayerInfoProxy.GetPlayerInfo().maxBP < PlayerInfoProxy.GetPlayerInfo().totalCost)
                    {
                        string tip = DataStr.getString("deck.saveTip.exceed");
                        ConfirmationVO vo = new ConfirmationVO(tip, "Tip", 1, delegate(bool yes) { }, false);
                        SendNotification("showConfirmation", vo);
                    }
                    else
                    {
                        UseItemConfirmationVO paymentVO = new UseItemConfirmationVO(
                            string.Empty,
                            1,
                            1,
                            true,
                            delegate(bool yes)
                            {
                                if (yes)
                                {
                                    OnFightingBoss(cBossVO);
                                }
                            }, UseItemConfirmationVO.UseItemType.NormalType);
                        SendNotification("module_use_item_prompt", paymentVO);
                    }
                }
                else
                {
                    OnFightingBoss(cBossVO);
                }
                break;

            case "ReEnterBoss":
                GuildBossProxy gBossProxy = ApplicationFacade.Instance.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
                // Requires bossData with a battle and boss; it asks the proxy to view that
                // battleId again.
                gBossProxy.ViewBoss(bossData.battle.boss.battleId);
                break;

            case "ContinueFight":
                GuildBossProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
                // Repeats the last fight with the child boss saved by OnFightingBoss, passing 1
                // where a first fight passes 0.
                proxy.FightBoss(bossData, childBossData, 1);
                break;

            case "QuitBoss":
                Pop(true);
                break;

            case "LevelUpProcess":
                PlayerInfoProxy pProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
                pProxy.LevelUpEventProcess();
                break;

            case "ViewStatus":
                GuildBossProxy bossProxy = Facade.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
                bossProxy.GetResult(bossData.battle.boss.battleId);
                break;
        }
    }


    public void OnBattleEnd(object sender,SimpleEventArgs args)
    {
        // Only the winner value "self" counts as a win; any other value shows the defeat result.
        if (battleData.battle.winner == "self")
        {
            guildBossView.ShowWinResult(battleData);
        }
        else
        {
            guildBossView.ShowDefeatedResult(battleData);
        }
    }

    public void OnFightingBoss(ChildBossVO data)
    {
        GuildBossProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
        proxy.FightBoss(this.bossData, data, 0);
        // Saved for ContinueFight.
        childBossData = data;
    }

}
