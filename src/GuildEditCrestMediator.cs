/*
 * Drives the guild crest editing screen. It opens the view with the cached GuildVO when the
 * open-crest notification arrives, and opens it again on OTA completion only while
 * bBeginDownloadOTA is set. Button actions come back through handleAction, which either plays the
 * cheer sequence after a save or submits the crest through GuildProxy. The static
 * bFirstTimeEditCrest is passed to the view and decides whether closing submits a non-premium
 * crest; save and close both reset it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PureMVC.Interfaces;

public class GuildEditCrestMediator : GuildModuleMediator
{
    public new const string NAME = "GuildEditCrestMediator";

    GuildVO                         vo;
    GuildEditCrestView              guildEditCrestView;
    /// <summary>
    /// Static and public, so the value outlives this mediator and can be set from elsewhere.
    /// </summary>
    public static bool              bFirstTimeEditCrest = false;
    /// <summary>
    /// This class only clears the flag. A true value has to come from outside, and it gates the
    /// reopen when the OTA completion notification arrives.
    /// </summary>
    public static bool              bBeginDownloadOTA = false; 

    public GuildEditCrestMediator( GuildEditCrestView view) : base(NAME, view)
    {
        view.actionHandler = this;
        guildEditCrestView = view; 
    }

    public override string GetModuleName()
    {
        return "module_guild_edit_crest";
    }
    public override IList<string> ListNotificationInterests()
    {
        var tIList = base.ListNotificationInterests();
        tIList.Add("notificaion_open_edit_crest");
        tIList.Add("ingame_ota_complete_ok");
        tIList.Add("notification_get_guild_value");
        tIList.Add("notification_leave_guild_success");
        tIList.Add("notification_open_guild_main");
        tIList.Add("jump_guild");
        return tIList;

    }
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        object nobj = notification.Body;
        switch (notification.Name)
        {
            case "notificaion_open_edit_crest":
                vo = nobj as GuildVO;
                Push(false);
                // Cleared on a direct open, so a later OTA completion notification does not push
                // and fill the view a second time.
                bBeginDownloadOTA = false;
                guildEditCrestView.SetContent(vo, bFirstTimeEditCrest);
                break;
            case "ingame_ota_complete_ok":

                if (bBeginDownloadOTA)
                {
                    Push(false);
                    bBeginDownloadOTA = false;
                    guildEditCrestView.SetContent(vo, bFirstTimeEditCrest);
                }
                break;
            case "notification_get_guild_value":
                // Only caches the guild; the view receives it on the next open notification.
                vo = nobj as GuildVO;
                break;
            case "notification_leave_guild_success":
            case "notification_open_guild_main":
                // Pops only when this module is active, so these notifications do nothing while
                // the editor is not showing.
                if (isActive)
                    Pop(true);
                break;
            case "jump_guild":
                SendNotification("sideBarClick", "module_guild");
                break;
            default:
                break;
        }
 
    }
    

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();

        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.HideSideBar(true, null);

        guildEditCrestView.ResetCrest();
       
    }
    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();

    }

    public override void handleAction(string action, object data,object sender)
    {
        GuildEditCrestView view = sender as GuildEditCrestView;
        GuildProxy gp = Facade.RetrieveProxy("GuildProxy") as GuildProxy;
        switch(action)
        {
            case "action_save_btn_clicked":

                ItemProxy item = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                // For a premium crest with an item 14 count below 1, a use-item prompt is sent and
                // the cheers play only if the answer is yes. With a count of 1 or more, a
                // non-premium crest, or no ItemProxy, the cheers play at once.
                if (view.crestItem.IsPremium() && item != null && item.GetItemCount(14) < 1)
                {
                    UseItemConfirmationVO confirmVO = new UseItemConfirmationVO(string.Empty, 
                                                                        14, 
                                                                        1, false,
                                                                        (yes) =>
                                                                        {
                                                                            if (yes)
                                                                            {
                                                                                view.ClearAllList();
                                                                                view.ActiveCheers();
                                                                            }
                                                                            else
                                                                                MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
                                                                        },
                                                                        UseItemConfirmationVO.UseItemType.NormalType);

                    SendNotification("module_use_item_prompt", confirmVO);                               
                }
                else
                {
                    view.ClearAllList();
                    view.ActiveCheers();
                }

                bFirstTimeEditCrest = false;
                break;
            case "action_close_btn_clicked":

                // On a first edit, closing without saving still submits a non-premium crest
                // through editCrest; a premium crest is not submitted here.
                if (!view.crestItem.IsPremium() && bFirstTimeEditCrest)
                    gp.editCrest(view.crestItem.Setting);

                view.ClearAllList();
                Pop(true);
                bFirstTimeEditCrest = false;
                if (!bFirstTimeEditCrest)
                    gp.getGuild(false);

                // Frees the pooled small-crest assets once the editor closes; the cheer path does
                // the same after it submits.
                AssetPool.Instance.Release(AssetPoolId.SMALL_CREST);
                break;
            case "action_cheer_bg_clicked":
                view.ResetCheers();

                // The submitted setting is the one held by the cheer's crest, not by
                // view.crestItem.
                gp.editCrest(view.cheer.mCrest.Setting);

                AssetPool.Instance.Release(AssetPoolId.SMALL_CREST);
                break;
        }
    }
    
}
