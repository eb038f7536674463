/*
 * PureMVC mediator that links the global inventory view to application notifications. It registers
 * interest in the inventory reply, collect results, help, outside attachment and fte ping
 * messages, and HandleNotification dispatches each one by name. The inventory reply fills and
 * resets the view and clears ItemProxy.INVENTORY_COLLETED. Each successful collect reply updates
 * the view and sets that flag. The view is read from ViewComponent on every access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class InventoryGlobalMediator : ModuleMediator 
{
	new public const string NAME = "InventoryGlobalMediator";
	public InventoryGlobalMediator(InventoryGlobalView view) : base(NAME, view) {}
	
	public override string GetModuleName() {
		return "module_global_inventory";
	}
	
	public override void OnRegister() 
	{
		base.OnRegister();
	}
			
	/// <summary>
	/// On entering the module it plays two sound effects, sets the deck background, refreshes the
	/// status bar and sends the fte collect message.
	/// </summary>
	public override void OnModuleSwitchedIn() 
	{
		SoundHelper.PlaySFX("SFX/Summon/ChestOpen");
		
		MainContainer.SetBackground("Bg/bg_deck");
		inventoryGlobalView.UpdateStatusBar();

        SoundHelper.PlaySFX("UI/Inventory/Backpack");

		SendNotification("fte_command_msg", "fte_inventory_collect");
	}
		
	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
	}

	public override IList<string> ListNotificationInterests() 
	{
		IList<string> notificationList = base.ListNotificationInterests();
		notificationList.Add("get_global_inventory_reply");

		// The red alert message is only subscribed to when subscription boxes are enabled.
		if(InventoryGlobalView.HAS_SUBSRIPTION_BOX)
			notificationList.Add("global_inventory_close_current_red_alert");

		notificationList.Add("module_open_private_inventory");

		notificationList.Add("module_global_inventory_collect_all");
		notificationList.Add("collect_global_inventory_single_item_complete");
		notificationList.Add("collect_global_inventory_all_items_complete");
		notificationList.Add("collect_glbal_inventory_page_complete");

		notificationList.Add("module_help_inventory_global");
		
		notificationList.Add("module_attachment_from_outside");
		notificationList.Add("fte_ping_hint_object");
		
		return notificationList;
	}
	
	public override void HandleNotification(INotification notification) 
	{
		base.HandleNotification(notification);
		switch (notification.Name) 
		{
		case "get_global_inventory_reply":
			InventoryVO _inventory = notification.Body as InventoryVO;
			// The body is cast with as and used at once, so this case expects an InventoryVO.
			_inventory.fixData();

			ModuleStackProxy moduleStackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
			string currentModuleName = moduleStackProxy.PeekModule();
			// Pop runs only when the top of the module stack is one of the two inventory modules;
			// Push runs in every case.
			if (currentModuleName == "module_inventory" || currentModuleName == "module_global_inventory") {
				Pop(false);
			}
			Push(false);

			inventoryGlobalView.SetContent(_inventory);
			inventoryGlobalView.Reset();

			//FTE
			if(FTEProxy.IsStageComplete(0))
			{
				//show plus button
				SendNotification("fte_command_msg", "fte_command_global_inventory_plusbutton");

				//after the backgound move to inventory, show collect page button
				SendNotification("fte_command_msg", "fte_command_collect_page");
			}

            // A fresh inventory starts with the collected flag cleared; each successful collect
            // reply below sets it again.
            ItemProxy.INVENTORY_COLLETED = false;
			break;
		case "module_open_private_inventory":
			ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			if (proxy != null){
				proxy.ChecekItemConfig();
				proxy.GetPrivateInventory();
			}
			break;
		case "collect_global_inventory_single_item_complete":
			BaseVO rsp1 = notification.Body as BaseVO;
			// The notification type carries the collected item's index as a decimal string, for
			// example "3" gives 3. A null type gives -1.
			int index = notification.Type == null? -1 : int.Parse(notification.Type);
			// Failed responses leave both the view and the collected flag unchanged.
			if (rsp1.success){
				inventoryGlobalView.CollectItemCompleted(true,index);
				ItemProxy.INVENTORY_COLLETED = true;
			}
			break;
		case "module_global_inventory_collect_all":
			inventoryGlobalView.CollectPage();
			break;
		case "collect_global_inventory_all_items_complete":
			BaseVO rsp2 = notification.Body as BaseVO;
			if (rsp2.success){
				inventoryGlobalView.CollectAllItemsCompleted();
				ItemProxy.INVENTORY_COLLETED = true;
			}
			break;
		case "collect_glbal_inventory_page_complete":
			BaseVO rsp3 = notification.Body as BaseVO;
			if (rsp3.success){
				inventoryGlobalView.CollectPageCompleted();
				SendNotification("fte_command_msg", "fte_command_collect_page_completed");
				ItemProxy.INVENTORY_COLLETED = true;
			}
			break;

		case "global_inventory_close_current_red_alert":
			if(InventoryGlobalView.HAS_SUBSRIPTION_BOX)
			{
				CommonReward selectedItem = inventoryGlobalView.CurrentSelectedItem;
				// Only subscription box entries are touched. Setting param1 to 0 means AddItem no
				// longer shows the red alert, which it shows only when param1 is 1.
				if(selectedItem.Data != null && selectedItem.Data.extra != null && selectedItem.Data.extra.specialType == SpecialItemType.SubscriptionBox)
				{
					selectedItem.Data.extra.param1 = 0;
					selectedItem.Refresh();
				}
			}
		break;

        case "module_attachment_from_outside":
            // This is forwarded only while the view is active in the hierarchy.
            if (inventoryGlobalView.gameObject.activeInHierarchy)
                ApplicationFacade.Instance.SendNotification("module_inbox", 5);
            break;
       
		case "fte_ping_hint_object":
			// An inactive view ends the handler early, so no pong is sent.
			if(!inventoryGlobalView.gameObject.activeInHierarchy)
				return;
			
			string globalPrefix = "module_global_inventory_plus_button_";
			// A body that starts with the prefix also pings a card by the rest of the string. For
			// example, "module_global_inventory_plus_button_12" passes "12".
			if((notification.Body as string).IndexOf(globalPrefix) == 0)
			{
				string temp = (notification.Body as string).Substring(globalPrefix.Length);
				inventoryGlobalView.PingCard(temp);
			}
			
			// The lookup uses the full body. The Unity object test sends the pong only when an
			// object was found.
			GameObject obj = inventoryGlobalView.GetPingObjectByName(notification.Body as string);
			if(obj)
				SendNotification("fte_pong_hint_object", obj);
			break;

		case "module_help_inventory_global":
			SendNotification("fte_command_replay_msg", "fte_command_frist_inventory_global_version35");
			break;
		}
	}
	
	public InventoryGlobalView inventoryGlobalView
	{
		get
		{
			return ViewComponent as InventoryGlobalView;
		}
	}
}
