/*
 * Mediator for the PvP mode selection screen. On MODULE_SELECT_PVP_MODE it compares the configured
 * arena unlock level with the player's level, then either shows a blocking tip or records the
 * entry and pushes the module. It also answers first-time-experience hint pings with the matching
 * button object from ArenaModeSelectionView. When the module becomes active, it sets both
 * backgrounds.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class ArenaModeSelectionMediator : ModuleMediator
{
    public const string NAME = "arenaModeSelection";

    public ArenaModeSelectionMediator(ArenaModeSelectionView view)
        : base(NAME, view)
    {
    }

    public override IList<string> ListNotificationInterests()
    {
        // Extends the base list, so the notifications the base mediator handles still arrive.
        IList<string> list = base.ListNotificationInterests();
        list.Add(Trigger.MODULE_SELECT_PVP_MODE);
        list.Add(FTEConstants.PING_REPLY_HINT_OBJECT);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        ArenaModeSelectionView view = ViewComponent as ArenaModeSelectionView;
        switch (notification.Name)
        {
            case Trigger.MODULE_SELECT_PVP_MODE:
                // An unlock level of 0 or below means there is no level gate. For example,
                // unlockLevel 10 with player level 8 shows the "featurelock.arena" tip filled with
                // 10 and stops.
                int unlockLevel = GDSProxy.Instance.gdsVO.ParseFuncUnlockLv("arena");
                if (unlockLevel >0)
                {
                    PlayerInfoProxy playerInfoProxy = (PlayerInfoProxy)ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME);
                    if (playerInfoProxy.data.level < unlockLevel)
                    {
                        ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("featurelock.arena",unlockLevel), "Tip",
                            (int)ConfirmationVO.Type.Close, null);
                        ApplicationFacade.Instance.SendNotification(Trigger.ShowConfirmation, confirmationVO);
                        // Returning here skips both the entered flag and Push, so a player below
                        // the level never enters the module.
                        return;
                    }
                }
                
                // Set only after the level check has passed.
                PlayerPrefsProxy.IsArenaModuleEntered = true;
                
                Push(false);
                break;
            // FTE
            case FTEConstants.PING_REPLY_HINT_OBJECT:
                string body = notification.Body as string;
                // Only these two hint names get an answer; any other body gets no pong.
                if (body == FTEConstants.Hint_Tournament_Button)
                {
                    SendNotification(FTEConstants.PONG_REPLY_HINT_OBJECT, view.tournamentBtn);
                }
                else if (body == FTEConstants.Hint_Arena_Button)
                {
                    SendNotification(FTEConstants.PONG_REPLY_HINT_OBJECT, view.arenaBtn);
                }
                break;
        }
    }

    public override string GetModuleName()
    {
        // The module name is the same trigger that opens the module.
        return Trigger.MODULE_SELECT_PVP_MODE;
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("Bg/bg_boss");
        MainContainer.SetOTABackground("bg_pvp", true);
    }
}
