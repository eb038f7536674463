/*
 * PureMVC mediator for the subscription reward module. "show_module_subscription_reward", with a
 * gid string as its body, asks the proxy to fetch the rewards. The proxy's
 * "subscription_reward_data_ready" stores the VO, clears the inventory red alert and pushes the
 * module, and switching in hands the stored data to the view. Closing may offer a quick purchase,
 * reports the item as used when no days are left, pops the module and reopens the private
 * inventory.
 */
using PrideRo;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PureMVC.Interfaces;

public class SubscriptionRewardMediator : ModuleMediator
{
    public const string NAME = "SubscriptionRewardMediator";
	private SubscriptionRewardVO data;
	
    public SubscriptionRewardMediator(SubscriptionRewardView view)
        : base(SubscriptionRewardMediator.NAME, view)
    {
    }
	
	public override void OnRegister()
	{
		base.OnRegister();
		// Routes the view's close button to closeView. The view component must already be attached
		// when the mediator registers.
		this.rewardView.closeCallback = closeView;
	}
	
	public void closeView()
	{
		// Builds a confirmation whose body names the item. Only a "yes" answer requests the
		// purchase of one of that item.
		if (data.showBuy)
		{
			string title = DataStr.getString("mysteryBox.quickBuy.title");
			RewardItemVO itemData = new RewardItemVO();
			// Type 1 with the item id as subtype lets fixData resolve the item's display name, the
			// same way the view builds its title.
			itemData.type = 1;
			itemData.subtype = data.itemId;
			itemData.fixData();
			string body = DataStr.getString("mysteryBox.quickBuy.desc", itemData.fix_name);			
			ConfirmationVO msgData = new ConfirmationVO(body, title, 3, delegate(bool yes) 
			{
				if (yes)
				{
					BuyMultiItemMessageVO BIMdata = new BuyMultiItemMessageVO(data.itemId, 1, "buy_item_ok");
					ApplicationFacade.Instance.SendNotification("show_buy_multi_item", BIMdata);
				}
			});
			ApplicationFacade.Instance.SendNotification("showConfirmation", msgData);
		}
		
		// When no days remain, a successful item-used result is sent so listeners treat the item
		// as consumed.
		if (data.daysLeft == 0)
		{
			ItemUsedResponseVO responseData = new ItemUsedResponseVO();
			responseData.success = true;
			SendNotification("useInventoryItemComplete", responseData);
		}		
		
		// The confirmation notification was already sent before the module is popped.
		Pop(true);
		ApplicationFacade.Instance.SendNotification("module_open_private_inventory");
	}
	
	
    public override IList<string> ListNotificationInterests()
    {
		IList<string> notificationList = base.ListNotificationInterests();
		
        //INCOMINGS 
        notificationList.Add("show_module_subscription_reward");
        notificationList.Add("subscription_reward_data_ready");
        return notificationList;
    }
	    
    public override string GetModuleName()
    {
        return "module_subscription_reward";
    }

    public override void OnModuleSwitchedIn()
    {
        // data stays null until the first data-ready notification, so switching in earlier leaves
        // the view untouched.
        if (data != null)
        {
            rewardView.SetContent(data);
        }
    }
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
		case "show_module_subscription_reward":
			SubscriptionRewardProxy proxy = ApplicationFacade.Instance.RetrieveProxy(SubscriptionRewardProxy.NAME) as SubscriptionRewardProxy;
			string gId = notification.Body  as string;
			proxy.getRewardItems(gId);
			break;
		case "subscription_reward_data_ready":
			SubscriptionRewardVO _data = notification.Body as SubscriptionRewardVO;
			data = _data;
			ApplicationFacade.Instance.SendNotification("global_inventory_close_current_red_alert");
            // The data is stored before Push, so it is available when the module switches in.
            Push(false);
			break;			
		}

	}
    public SubscriptionRewardView rewardView
    {
		get { return ViewComponent as SubscriptionRewardView; }
    }
}
