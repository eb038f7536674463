/*
 * Mediates the guild boss result module. A module_guild_boss_result notification stores the result
 * and sets GuildBossMediator.bKeepAmbientMusic from the module stack. It pushes this module if
 * needed and fills the view. View actions close the screen, roll the dice, or ask again for the
 * result of the stored battle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrivetorLab.Core;

public class GuildBossResultMediator : GameModuleMediator {

    public const string NAME = "GuildBossResultMediator";

    private GuildBossResult resultData;

    /// <summary>
    /// Set true on each switch out and false on close, so it is true only when the screen is shown
    /// again without having been closed.
    /// </summary>
    private bool refreshCrest = false;

    public GuildBossResultMediator(GuildBossResultView view) : base(NAME, view)
    {
        view.actionHandler = this;
    }

    public override string GetModuleName()
    {
        return "module_guild_boss_result";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }


    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("module_guild_boss_result");
        return list;
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.HideSideBar(true);

        if (refreshCrest && resultData != null)
        {
        }
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        refreshCrest = true;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_guild_boss_result":
                GuildBossResult data = notification.Body as GuildBossResult;
                this.resultData = data;
                ModuleStackProxy mainProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                // The stack is read before Push, so PeekModule reports the module that was showing
                // beneath this one. The boss module's ambient sound is kept only when that module
                // is module_guild_boss.
                GuildBossMediator.bKeepAmbientMusic = mainProxy.PeekModule() == "module_guild_boss";
                if(!isActive)
                {
                    Push(false);
                }
                guildBossResultView.SetContent(data);
                break;
        }
    }


    public GuildBossResultView guildBossResultView
    {
        get
        {
            return ViewComponent as GuildBossResultView;
        }
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "close":
                // refreshCrest is cleared after Pop, so the next open starts with it false.
                Pop(true);
                refreshCrest = false;
                break;
            case "roll":
                GuildBossProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
                // roll and reEnter both use the battleId from the last result notification; they
                // need one to have arrived.
                proxy.RollDice(this.resultData.battleId);
                break;
            case "reEnter":
                GuildBossProxy bossProxy = ApplicationFacade.Instance.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
                bossProxy.GetResult(this.resultData.battleId);
                break;
        }
    }
}
