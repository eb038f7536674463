/*
 * Routes PureMVC notifications to the guild base screen (GvGBaseView) and to the drop-down panels
 * it hosts. ListNotificationInterests registers the names, and HandleNotification either opens a
 * panel with ShowDropDownView or looks up one that is already open with getDropDownView and passes
 * it the notification body, casting it to the concrete panel type. Tutorial (FTE) pings are
 * answered with the GameObject to highlight. Switching the module in resets the side bar, building
 * menu, indicators and moving buildings. Switching out clears the drop-downs unless the module
 * stack still has this module on top, and it restores the default music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PureMVC.Interfaces;
using PureMVC.Patterns;

using PrideRo;

public class GvGBaseMediator: ModuleMediator
{

    /// <summary>
    /// The base constructor receives this value as the mediator's registration name.
    /// </summary>
    public const string NAME = "GvGBaseMediator";
    private static Dictionary<string, int> amf;
    public GvGBaseView BaseView
    {
        // This is null when the view component is not a GvGBaseView, so every handler below relies
        // on the view passed to the constructor.
        get { return ViewComponent as GvGBaseView; }
    }
    public GvGBaseMediator(GvGBaseView view)
        : base(NAME, view)
    {

    }
    /// <summary>
    /// OnModuleSwitchedOut compares this name with the top of the module stack.
    /// </summary>
    public override string GetModuleName()
    {
        return "module_gvgBase";
    }

    public override IList<string> ListNotificationInterests()
    {
        // The list starts from the base class list, so the base class's own interests are still
        // delivered.
        IList<string> result = base.ListNotificationInterests();
        result.Add( NotificationNames.module_gvgBase );
        result.Add( NotificationNames.module_gvgBaseUpgrade );
        result.Add( NotificationNames.notification_gvgDonate );
		result.Add( NotificationNames.module_gvgDonate );
        result.Add( NotificationNames.fte_ping_hint_object );
		result.Add( NotificationNames.module_gvgBuildingInfo );
        result.Add( NotificationNames.module_gvg_buildadjust );
        result.Add( NotificationNames.module_gvg_editmembers );
		result.Add( NotificationNames.game_tick );
		// This is a raw string, and the case label in HandleNotification must match the same text
		// exactly.
		result.Add( "module_gvg_base_help" );
        result.Add( NotificationNames.module_gvg_base_move);
        result.Add( NotificationNames.module_gvg_base_savemove);
        result.Add( NotificationNames.module_gvg_base_cancelmove);
        result.Add( NotificationNames.module_gvg_base_show_indicator);
        result.Add( NotificationNames.module_gvg_base_hide_indicator);
        return result;
    }

    public override void HandleNotification( INotification notification )
    {
        // The base class handles the notification first, then the switch adds this screen's
        // handling.
        base.HandleNotification(notification);

        switch ( notification.Name )
        {
            case NotificationNames.module_gvgBase:
                // The module is pushed only when it is not already active, so a repeated
                // module_gvgBase only refreshes the content.
                if (!isActive)
                    Push(false);
                // The body is cast with "as", so a body of any other type reaches SetContent as
                // null.
                BaseView.SetContent(notification.Body as GvGEnterBaseVO);
                
                SoundHelper.PlayBG("MUS/GvG/Mainbase", true, 1);

                // The base tutorial command is sent only when FTE stage 0 is complete.
                if( FTEProxy.IsStageComplete(0))
                {
                    SendNotification(NotificationNames.fte_command_msg, FTENotifications.fte_command_gvgBase);
                }
                
                break;
            case NotificationNames.module_gvgBaseUpgrade:
                BaseView.ShowDropDownView(NotificationNames.module_gvgBaseUpgrade, notification.Body);
                break;
            case NotificationNames.notification_gvgDonate:
                // A donation update goes to both panels when they are open. The donate panel gets
                // the whole body, and the upgrade panel passes it to updateOneSkill, which casts
                // it to GvGEnterDonate.
                DropDownItem donate =  BaseView.getDropDownView(NotificationNames.module_gvgDonate);
                if(donate != null)
                {
                    GvGDonateView donateView = (GvGDonateView)donate;
                    donateView.SetContent(notification.Body);
                }
                DropDownItem selectedSkill = BaseView.getDropDownView(NotificationNames.module_gvgBaseUpgrade);
                if(selectedSkill != null)
                {
                    GvGBaseUpgrade skill = (GvGBaseUpgrade)selectedSkill;
                    skill.updateOneSkill(notification.Body);
                }
                break;
		    case NotificationNames.notification_gvgSelectTime:
                // This only updates a select-time panel that is already open; when none is open,
                // nothing is shown.
                DropDownItem selectTime =  BaseView.getDropDownView(NotificationNames.module_gvgSelectTime);
                if(selectTime != null)
                {
                    GvGSelectTimeView selectTimeView = (GvGSelectTimeView)selectTime;
                    selectTimeView.SetContent(notification.Body);
                }
                break;
            case NotificationNames.module_gvgDonate:
                BaseView.ShowDropDownView(NotificationNames.module_gvgDonate, notification.Body);
                break;
            case NotificationNames.fte_ping_hint_object:
                // The body is read as a hint-position string. Each matching position sends a pong
                // that carries the GameObject to highlight, and an unmatched name sends nothing.
                string fteTarget = notification.Body as string;
                if (fteTarget == FTEUIHintPos.guildBase_building)
                {
                    // Only the building target uses fte_pong_hint_object; the menu and close
                    // targets use fte_pong_hint_no_change_pos.
                    SendNotification(FTENotifications.fte_pong_hint_object, BaseView.getFTEBuilding());
                }
                else if (fteTarget == FTEUIHintPos.guildBase_menu_upgrade)
                {
                    SendNotification(FTENotifications.fte_pong_hint_no_change_pos, BaseView.UpgradeBtn.gameObject);
                }
                else if (fteTarget == FTEUIHintPos.guildBase_menu_infor)
                {
                    SendNotification(FTENotifications.fte_pong_hint_no_change_pos, BaseView.InforBtn.gameObject); 
                }
                else if (fteTarget == FTEUIHintPos.guildBase_menu_donate)
                {
                    // The donate button belongs to the upgrade panel. getFteDonateBtn returns the
                    // first upgrade item's button, or null when that panel has no items.
                    DropDownItem upgradeItem = BaseView.getDropDownView(NotificationNames.module_gvgBaseUpgrade);
                    if (upgradeItem != null)
                    {
                        GvGBaseUpgrade skill = (GvGBaseUpgrade)upgradeItem;
                        SendNotification(FTENotifications.fte_pong_hint_no_change_pos, skill.getFteDonateBtn());
                    }
                }
                else if (fteTarget == FTEUIHintPos.guildBase_menu_infor)
                {
                    SendNotification(FTENotifications.fte_pong_hint_no_change_pos, BaseView.InforBtn.gameObject); 
                }
                else if (fteTarget == FTEUIHintPos.guildBase_donate_close)
                {
                    DropDownItem donateItem = BaseView.getDropDownView(NotificationNames.module_gvgDonate);
                    if (donateItem != null)
                    {
                        GvGDonateView donateView = (GvGDonateView)donateItem;
                        SendNotification(FTENotifications.fte_pong_hint_no_change_pos, donateView.btnClose.gameObject);
                    }
                }
                else if (fteTarget == FTEUIHintPos.guildBase_upgrade_close)
                {
                    DropDownItem upgradeItem = BaseView.getDropDownView(NotificationNames.module_gvgBaseUpgrade);
                    if (upgradeItem != null)
                    {
                        GvGBaseUpgrade skill = (GvGBaseUpgrade)upgradeItem;
                        SendNotification(FTENotifications.fte_pong_hint_no_change_pos, skill.btnClose.gameObject);
                    }
                }
                break;
            case NotificationNames.module_gvgBuildingInfo:
                BaseView.ShowDropDownView(NotificationNames.module_gvgBuildingInfo, notification.Body);
                break;
            case NotificationNames.module_gvg_buildadjust:
                // After a building adjustment, the building-info panel is refreshed. If the
                // edit-members panel holds member data, the guild member list is requested again
                // for the same building index and slot type.
                DropDownItem buildingInfo = BaseView.getDropDownView(NotificationNames.module_gvgBuildingInfo);
                if (buildingInfo != null)
                {
                    GvGBuildingInfo buildingInfoView = buildingInfo as GvGBuildingInfo;
                    buildingInfoView.SetContent(notification.Body);
                }
                DropDownItem editMembers = BaseView.getDropDownView(NotificationNames.module_gvg_editmembers);
                if(editMembers != null)
                {
                    GvGEditMembers membersView = editMembers as GvGEditMembers;
                    GvGProxy proxy = Facade.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
                    if (membersView.members != null)
                    {
                        proxy.GvGGetGuildMemebers(membersView.members.buildStatus.index, membersView.members.buildStatus.slotType);
                    }
                    
                }
                break;
            case NotificationNames.module_gvg_editmembers:
                // An edit-members panel that is already open is reused; otherwise a new one is
                // opened with the body.
                DropDownItem editMembersView = BaseView.getDropDownView(NotificationNames.module_gvg_editmembers);
                if (editMembersView != null)
                {
                    GvGEditMembers membersView = editMembersView as GvGEditMembers;
                    membersView.SetContent(notification.Body);
                }
                else
                {
                    BaseView.ShowDropDownView(NotificationNames.module_gvg_editmembers, notification.Body);
                }
                
                break;
            case NotificationNames.game_tick:
                // Each game tick drives the view's countdown.
                BaseView.updateLeftTime();
                break;
            case "module_gvg_base_help":
                SendNotification(NotificationNames.module_feature_help, HelpPages.HELP_TYPE.GVG_BASE);
                break;
            case NotificationNames.module_gvg_base_move:
                // The tutorial is notified before the view enters move mode.
                SendNotification(NotificationNames.fte_command_msg, FTENotifications.fte_gvg_base_move);
                BaseView.StartMove();
                break;
            case NotificationNames.module_gvg_base_savemove:
                BaseView.SaveMove();
                break;
            case NotificationNames.module_gvg_base_cancelmove:
                BaseView.CancelMove();
                break;
            case NotificationNames.module_gvg_base_show_indicator:
                // Indicator changes are ignored while the module is inactive. OnModuleSwitchedIn
                // calls UpdateShowIndicator when the screen is entered again.
                if (isActive)
                {
                    BaseView.SetShowBuildingIndicator(true);
                }
                break;
            case NotificationNames.module_gvg_base_hide_indicator:
                if (isActive)
                {
                    BaseView.SetShowBuildingIndicator(false);
                }
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        // Switching in clears the shared background, shows the gvgBase side toolbar, and then
        // resyncs the menu, side bar, indicator and moving buildings in the view.
        MainContainer.SetBackground(null);
        SendNotification(NotificationNames.showSideToolBar, "gvgBase");
        BaseView._unshowBuildingMenu(false,true);
		BaseView.UpdateSidebar();
        BaseView.UpdateShowIndicator();
		BaseView.UpdateMovingBuildings();
    }

    public override void OnModuleSwitchedOut()
    {
        ModuleStackProxy proxy = Facade.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
        // The drop-downs are kept while the top of the stack still names this module, and cleared
        // when another module has been pushed over it.
        if(proxy.PeekModule() != GetModuleName())
        {
            BaseView.ClearDropDownView();
        }

        SoundHelper.PlayDefaultBG();
    }

    /// <summary>
    /// This runs only when it is started as a Unity coroutine, and it sends the guild leader info
    /// tutorial command after its single yield.
    /// </summary>
    public System.Collections.IEnumerator StartGuildLeaderFTE()
    {
        yield return 5;
        SendNotification(NotificationNames.fte_command_msg, FTENotifications.fte_command_gvgBaseInfo_leader);
    }
    
}
