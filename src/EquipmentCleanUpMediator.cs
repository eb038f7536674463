/*
 * Drives the equipment clean-up panel through notifications: SHOW pushes this module and fills the
 * view from the equipment proxy's clean-up data, while CLOSE, or the view's own close action, pops
 * it. The view reaches back only through mActionHandler, which the constructor sets to this
 * mediator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PureMVC.Interfaces;

public class EquipmentCleanUpMediator : GameModuleMediator
{
    public new const String NAME = "equipment_clean_up";

    EquipmentCleanUpView mCleanUpView;

    public EquipmentCleanUpMediator(EquipmentCleanUpView view) : base(NAME, view)
    {
        mCleanUpView = view;
        // Without this assignment the view's Close has no handler, and the panel could then be
        // closed only by the CLOSE notification.
        mCleanUpView.mActionHandler = this;
    }

    public override string GetModuleName()
    {
        return ModuleID.EQUIPMENTCLEANUP;
    }

    public override IList<String> ListNotificationInterests()
    {
        IList<String> notiList = base.ListNotificationInterests();
        notiList.Add(NotiConst.MODULE_EQUPMENT_CLEANUP);
        notiList.Add(NotiConst.MODULE_EQUPMENT_CLEANUP_SHOW);
        notiList.Add(NotiConst.MODULE_EQUPMENT_CLEANUP_CLOSE);

        return notiList;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case NotiConst.MODULE_EQUPMENT_CLEANUP_SHOW:
                {
                    Push(true);
                    EquipmentProxy proxy = ApplicationFacade.Instance.RetrieveProxy(EquipmentProxy.NAME) as EquipmentProxy;
                    // SetContent reads EquipCleanUpdata as the proxy holds it at this moment, so
                    // that data has to be set before SHOW is sent.
                    mCleanUpView.SetContent(proxy.EquipCleanUpdata);
                    break;
                }
            case NotiConst.MODULE_EQUPMENT_CLEANUP_CLOSE:
                {
                    Pop(true);
                    break;
                }
        }
    }

    public override void handleAction(String action, object data, object sender)
    {
        switch (action)
        {
            case EquipmentCleanUpView.ACTION_CLOSE:
                Pop(false);
                break;
        }
    }
}
