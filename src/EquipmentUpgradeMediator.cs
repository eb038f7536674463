/*
 * Mediator for the equipment upgrade module. The open notification asks EquipmentProxy for the
 * player's equipment and names the reply notification. The reply pushes the module if it is not
 * active and fills the view from the proxy or from an EquipmentUpgradeVO. It also toggles sorting,
 * and answers ping requests with pong notifications that carry the target GameObject. proxy and
 * innerView are looked up again on every access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class EquipmentUpgradeMediator : GameModuleMediator
{
    new public const string NAME = "equipment_upgrade_mediator";


    public EquipmentUpgradeMediator(EquipmentUpgradeView view) : 
        base(EquipmentUpgradeMediator.NAME, view) { }    

    public override string GetModuleName()
    {
        return "module_equipment_upgrade";
    }

    // Set the list of notification this mediator is interested in.
    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifications = base.ListNotificationInterests();
        notifications.Add("module_equipment_upgrade");
        notifications.Add("module_equipment_upgrade_reply");
        notifications.Add("menu_option_equipment_sort");
        notifications.Add("fte_ping_drag_object");
        notifications.Add("fte_ping_hint_object");

        return notifications;
    }

    // Handle notifcations this mediator is interested in.
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_equipment_upgrade":
                {
                    // Passes the reply notification name that this mediator also listens for.
                    proxy.RequestPlayersEquipments("module_equipment_upgrade_reply");
                }
                break;

            case "module_equipment_upgrade_reply":
                {
                    if (!isActive)
                    {
                        Push(false);
                    }
                    EquipmentUpgradeVO vo = notification.Body as EquipmentUpgradeVO;
                    // A body that is not an EquipmentUpgradeVO falls back to the proxy's stored
                    // PlayersEquipments.
                    if (vo == null)
                    {
                        innerView.SetContent(this.proxy.PlayersEquipments);
                    }
                    else
                    {
                        innerView.SetContent(vo);
                        // The result is shown only when vo.equ exists and both its common and rare
                        // progress are 0. Otherwise only the content is refreshed.
                        if (vo.equ != null && vo.equ.CommonProgress == 0 && vo.equ.RareProgress == 0)
                        {
                            innerView.ShowResult(vo);
                        }
                    }
                }
                break;

            case "menu_option_equipment_sort":
        {
            // Sorting is ignored while the module is inactive.
            if (isActive)
            {
                innerView.pages.sortSelector.Toggle();
            }
        }
        break;

            case "fte_ping_drag_object":
            {
                if (isActive)
                {
                    PingDragObject(notification.Body as string);
                }
            }
            break;

            case "fte_ping_hint_object":
            {
                if (isActive)
                {
                    // Only the upgrade-button hint is answered; other hint strings produce no
                    // reply.
                    if ((notification.Body as string) == "fte_hint_upgradeButton")
                        SendNotification("fte_pong_hint_object", innerView.upgradeBtn.gameObject);
                }
            }
            break;
        }
    }

    /// <summary>
    /// Maps hint strings to GameObjects: the first slot of the first page, or the slider of the
    /// common or rare progress item. Unknown strings send nothing.
    /// </summary>
    private void PingDragObject(string hintStr)
    {
        // 指拖你，强化装备菜单
        if (hintStr == "fte_hint_equipment_item")
        {
            SendNotification("fte_pong_hint_object_drag", innerView.pages.pageList[0].GetSlot(0).gameObject);
        }
        else if (hintStr == "fte_hint_equipment_progressA")
        {
            SendNotification("fte_pong_hint_object_drag", this.innerView.commonProgressNode.GetComponentInChildren<ProgressItem>().sliProgress.gameObject);
        }
        else if (hintStr == "fte_hint_equipment_progressB")
        {
            SendNotification("fte_pong_hint_object_drag", this.innerView.rareProgressNode.GetComponentInChildren<ProgressItem>().sliProgress.gameObject);
        }
    }

    // Called when the Mediator becomes actived (displayed).
    public override void OnModuleSwitchedIn()
    {

    }

    /// <summary>
    /// Returning from the class view or gacha sends sideBarClick with this module's name.
    /// </summary>
    public override void OnModuleReturned(string lastModule)
    {
        if (lastModule == "module_class_view" || lastModule == "module_gacha")
        {
            SendNotification("sideBarClick", "module_equipment_upgrade");
        }
    }

    public override void OnModuleSwitchedOut() { }


    /// <summary>
    /// Fetched from the facade on every access and not cached.
    /// </summary>
    public EquipmentProxy proxy
    {
        get
        {
            return (EquipmentProxy)ApplicationFacade.Instance.RetrieveProxy("EquipmentProxy") as EquipmentProxy;
        }
    }
    public EquipmentUpgradeView innerView
    {
        get
        {
            return ViewComponent as EquipmentUpgradeView;
        }
    }
}
