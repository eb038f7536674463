/*
 * Requests the subscription chest contents for a gid and rebroadcasts the parsed
 * SubscriptionRewardVO as "subscription_reward_data_ready", which the mediator listens for.
 */
using System.Collections.Generic;

public class SubscriptionRewardProxy : PureMVC.Patterns.Proxy
{
	public new const string NAME = "SubscriptionRewardProxy";
	
	public SubscriptionRewardProxy() : base(NAME) 
	{

	}
	
    public void getRewardItems(string gId)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("action", "PackService.viewSubChest");
        parameters.Add("gid", gId);
		// The same parameters, including the action name, go to the dedicated endpoint or the
		// gateway depending on the ItemProxy flag. Both routes share one callback.
		if (ItemProxy.ITEM_SERVICE_POST)
		{
			DServerConnection.instance.Post("api/pack/viewsubchest.php", parameters,
			                                new CompleteCallBack<SubscriptionRewardVO>(onRewardItemsCallback));	
		}
		else
		{
			DServerConnection.instance.Post("gateway.php", parameters,
			                                new CompleteCallBack<SubscriptionRewardVO>(onRewardItemsCallback));					
		}
    }

    public void onRewardItemsCallback(SubscriptionRewardVO data)
    {
        ApplicationFacade.Instance.SendNotification("subscription_reward_data_ready", data);
    }	
}
