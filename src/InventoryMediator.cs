/*
 * A PureMVC mediator that connects InventoryView to application notifications. It registers its
 * interests on top of the base list and routes each handled name to a view method, a proxy call or
 * a further notification. When the module is switched in, it plays a sound, sets the background
 * and resets the view. A private inventory reply pops an inventory module off the top of the
 * stack, loads the fixed-up data into the view and pushes the module again.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class InventoryMediator : ModuleMediator
{
    public const string NAME = "InventoryMediator";

    public InventoryMediator(InventoryView view)
        : base(NAME, view)
    {
    }

    /// <summary>
    /// The view cast to InventoryView; it is null if the component is of another type.
    /// </summary>
    public InventoryView inventoryView
    {
        get { return ViewComponent as InventoryView; }
    }

    public override string GetModuleName()
    {
        return "module_inventory";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnModuleSwitchedIn()
    {
        SoundHelper.PlaySFX("UI/GiftOpen", 1);
        MainContainer.SetBackground("Bg/bg_deck");
        inventoryView.Reset(true);
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
    }

    public override IList<string> ListNotificationInterests()
    {
        // Appends this module's names to the base list, so base interests are kept.
        IList<string> notificationList = base.ListNotificationInterests();

        notificationList.Add("module_inventory");
        notificationList.Add("get_private_inventory_reply");
        notificationList.Add("useInventoryItemComplete");
        notificationList.Add("module_open_global_inventory");

        notificationList.Add("module_unlock_new_page");
        notificationList.Add("inventory_unlock_new_page_completed");

        notificationList.Add("module_attachment_from_outside");
        notificationList.Add("global_inventory_close_current_red_alert");

        notificationList.Add("collect_subscription_box_complete");

        notificationList.Add("module_help_inventoryt_private");

        // completed buy
        notificationList.Add("buy_item_ok");

        // sell item
        notificationList.Add("sell_item_complete");

        return notificationList;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "get_private_inventory_reply":
                ModuleStackProxy moduleStack = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                // The top module is popped only when it is one of the two inventory modules, and
                // the module is pushed back after the new content is set.
                if (moduleStack.PeekModule() == "module_global_inventory" || moduleStack.PeekModule() == "module_inventory")
                {
                    Pop(false);
                }

                InventoryVO responseVO = notification.Body as InventoryVO;

                responseVO.fixData();

                inventoryView.SetContent(responseVO);

                Push(false);

                // After FTE stage 0 is complete, the reply also starts the local inventory
                // tutorial command.
                if (FTEProxy.IsStageComplete(0))
                {
                    SendNotification("fte_command_msg", "fte_command_frist_inventory_local_version35");
                }
                
                break;

            case "buy_item_ok":
                moduleStack = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                if(moduleStack.PeekModule() == "module_inventory")
                {
                    ApplicationFacade.Instance.SendNotification("module_open_private_inventory");
                }
                break;
            case "module_open_global_inventory":
                ItemProxy inventoryProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                if (inventoryProxy != null)
                {
                    inventoryProxy.GetGlobalInventory();
                }
                break;
            case "useInventoryItemComplete":
                // Use and sell results reach the view only while it is active in the hierarchy;
                // otherwise they are dropped.
                if(inventoryView.gameObject.activeInHierarchy)
                {
                    ItemUsedResponseVO usedResult = notification.Body as ItemUsedResponseVO;
                    inventoryView.UseItemCompleted(usedResult);
                }
                break;
            
            case "sell_item_complete":
                if(inventoryView.gameObject.activeInHierarchy)
                {
                    UserItemsVO sellResult = notification.Body as UserItemsVO;
                    inventoryView.SellItemCompleted(sellResult);
                }
                break;
            
            case "module_unlock_new_page":
                inventoryView.RequestUnlockPages();
                break;
            case "inventory_unlock_new_page_completed":
                BaseVO baseVO = notification.Body as BaseVO;
                // Only a successful reply unlocks a page, and always exactly one.
                if (baseVO != null && baseVO.success == true)
                {
                    inventoryView.UnlockPages(1);
                }
                break;
            case "module_attachment_from_outside":
                if (inventoryView.gameObject.activeInHierarchy)
                {
                    ApplicationFacade.Instance.SendNotification("module_inbox", 5);
                }
                break;
            case "global_inventory_close_current_red_alert":
                CommonReward comReward = inventoryView.CurrentSelectedItem;
                // Clearing param1 on a subscription box and refreshing its view clears its alert
                // state in the view.
                if (comReward.Data != null && comReward.Data.extra != null && comReward.Data.extra.specialType == SpecialItemType.SubscriptionBox)
                {
                    comReward.Data.extra.param1 = 0;
                    comReward.Refresh();
                }
                break;
            case "collect_subscription_box_complete":
                BaseVO collectSubscriptionBox = notification.Body as BaseVO;
                // A successful subscription box collection is passed on to the view's UseItem with
                // no item.
                if (collectSubscriptionBox.success) {
                    inventoryView.UseItem(null);
                }
                break;
            case "module_help_inventoryt_private":
                SendNotification("fte_command_replay_msg", "fte_command_frist_inventory_local_version35");
                break;
        }
    }
}
