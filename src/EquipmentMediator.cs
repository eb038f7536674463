/*
 * Mediator for the equipment module. It gates entry by unlock level, asks the equipment proxy for
 * data, and fills the fit view when MODULE_EQUIPMENT_FIT arrives. Leaving for upgrade, resolve,
 * class switch, home or gacha goes through RequestFitEquipments, which is given the notification
 * to send next. Returning from the class, sacrifice, clean-up or class-switch modules requests the
 * equipment again, and tutorial ping notifications are answered with the view objects they ask
 * for.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using PureMVC.Interfaces;

public class EquipmentMediator : GameModuleMediator
{
    public new const String NAME = "equipment_mediator";

    public EquipmentMediator(EquipmentFitView view) : base(NAME, view) {}

    // Override methods

    public override String GetModuleName()
    {
        return ModuleID.EQUIP_MAIN;
    }

    public override IList<String> ListNotificationInterests()
    {
        IList<String> notiList = base.ListNotificationInterests();
        notiList.Add(NotiConst.MODULE_EQUIPMENT);
        notiList.Add(NotiConst.MODULE_EQUIPMENT_FIT);
        notiList.Add(NotiConst.OPTION_SORT_EQUIPMENT);
        notiList.Add(NotiConst.OPTION_HELP_EQUIP);

        notiList.Add(NotiConst.MODULE_EQUPMENT_UPGRADE_FROM_FIT);
        notiList.Add(NotiConst.MODULE_EQUPMENT_RESOLVE_FROM_FIT);
        notiList.Add(NotiConst.MODULE_HOME_FROM_EQUIPMENT_FIT);

        notiList.Add(NotiConst.FTE_PING_HINT_OBJECT);
        notiList.Add(NotiConst.FTE_PING_DRAG_OBJECT);

        notiList.Add(NotiConst.MODULE_CLASS_FROM_EQUIPMENT_FIT);


        notiList.Add(NotiConst.FTE_EQ_CLOSE_PREVIEW);


        notiList.Add(NotiConst.MODULE_GACHA_IN_EQUIP);


        return notiList;
    }
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case NotiConst.MODULE_EQUIPMENT:

            	// A lock level of 0 or less means there is no gate. Otherwise a player below that
            	// level, for example level 9 against 10, gets a confirm-only notice and the
            	// request is skipped.
            	int eqLv = GDSProxy.Instance.gdsVO.ParseFuncUnlockLv(FuncUnlockConst.EQUIP);
                if(eqLv > 0) {
                    PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;
                    if(playerInfoProxy.data.level < eqLv) {
                        ConfirmationVO vo = new ConfirmationVO(
                            DataStr.getString("featurelock.equipment", eqLv), 
                            "Tip", ConfirmationVO.BTN_LAYOUT.CONFIRM_ONLY);
                        ApplicationFacade.Instance.SendNotification(NotiConst.SHOW_CONFIRMATION, vo);
                        break;
                    }
                }
                
                // Entry sends the tutorial hook first and then requests equipment; the view itself
                // is filled only when MODULE_EQUIPMENT_FIT arrives.
                SendNotification(NotiConst.FTE_COMMAND_MSG, NotiConst.FTE_COMMAND_EQUIPMENT);
                proxy.RequestPlayersEquipments();
                break;
            case NotiConst.MODULE_EQUIPMENT_FIT:
                // Pushes only when the module is not already active, so a repeated fit
                // notification just refreshes the content.
                if (!isActive) Push(false);
                innerView.SetContent(proxy.PlayersEquipments);
                break;
            case NotiConst.OPTION_SORT_EQUIPMENT:
                // Toggles sorting only while this module is active.
                if (isActive)
                {
                    innerView.pages.sortSelector.Toggle();
                }
                break;
            case NotiConst.OPTION_HELP_EQUIP:
                SendNotification(NotiConst.MODULE_SHOW_HELP, HelpPages.HELP_TYPE.EQUIPMENT);
                break;
            case NotiConst.MODULE_EQUPMENT_RESOLVE_FROM_FIT:
                // Each exit passes the notification to send next to RequestFitEquipments instead
                // of navigating from here directly.
                proxy.RequestFitEquipments(NotiConst.MODULE_REPLY_EQUIPMENT_RESOLVE);
                break;
            case NotiConst.MODULE_CLASS_FROM_EQUIPMENT_FIT:
                proxy.RequestFitEquipments(NotiConst.MODULE_SWITCH_CLASS_CMD);
                break;
            case NotiConst.MODULE_EQUPMENT_UPGRADE_FROM_FIT:
                proxy.RequestFitEquipments(NotiConst.MODULE_REPLY_EQUIPMENT_UPGRADE);
                break;
            case NotiConst.MODULE_HOME_FROM_EQUIPMENT_FIT:
                proxy.RequestFitEquipments(NotiConst.SIDEBAR_CANCEL);
                break;
            case NotiConst.FTE_EQ_CLOSE_PREVIEW:
                EquipmentPreview.ClosePreview();
                break;
            case NotiConst.FTE_PING_HINT_OBJECT:
                if (isActive)
                {
                    HandlePingHintObject(notification.Body as string);
                }
                break;
            case NotiConst.FTE_PING_DRAG_OBJECT:
                if (isActive)
                {
                    string pingMessage = notification.Body as string;
                    if (pingMessage == NotiConst.FTE_EQUIPMENT_ITEM)
                    {
                        // Points the tutorial at the first slot of the first page, the same object
                        // that HandlePingHintObject returns for FTE_EQUIPMENT_ITEM.
                        SendNotification(NotiConst.FTE_PONG_HINT_OBJECT_DRAG, innerView.pages.pageList[0].GetSlot(0).gameObject);
                    }
                }
                break;

            case NotiConst.MODULE_GACHA_IN_EQUIP:
                proxy.RequestFitEquipments(NotiConst.MODULE_GACHA);
                break;

            default:
                break;
        }
    }

    void HandlePingHintObject(string hintStr)
    {
        // Any other hint string gets no reply.
        if (hintStr == NotiConst.FTE_EQUIPMENT_ITEM)
        {
            SendNotification(NotiConst.FTE_PONG_HINT_OBJECT, innerView.pages.pageList[0].GetSlot(0).gameObject);
        }
        else if (hintStr == NotiConst.FTE_FIT_PREVIEW)
        {
            SendNotification(NotiConst.FTE_PONG_HINT_OBJECT, innerView.previewNode);
        }
    }


    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("Bg/bg_deck");

        PlayerPrefsProxy.IsEquipmentModeEntered = true;
    }

    public override void OnModuleReturned(string lastModule)
    {

        // Returning from gacha requests nothing. The four other listed modules reload equipment,
        // and any module not listed does nothing.
        if(lastModule == ModuleID.GACHA) {
        } else if (lastModule == ModuleID.CLASS_VIEW)
        {
            proxy.RequestPlayersEquipments();
        } else if (lastModule == ModuleID.EQUIPMENT_SACRIFY) {
            proxy.RequestPlayersEquipments();
        } else if (lastModule == ModuleID.EQUIPMENT_CLEANUP)
        {
            proxy.RequestPlayersEquipments();
        } else if (lastModule == ModuleID.SWITCH_CLASS) {
            proxy.RequestPlayersEquipments();
        }
    }

    public override void OnModuleSwitchedOut()
    {

    }
    // Accessor

    public EquipmentProxy proxy
    {
        // Looks up the proxy on every access instead of caching it.
        get { return (ApplicationFacade.Instance.RetrieveProxy(EquipmentProxy.NAME) as EquipmentProxy); }
    }

    public EquipmentFitView innerView
    {
        // Returns null when the view component is not an EquipmentFitView.
        get { return ViewComponent as EquipmentFitView; }
    }
}
