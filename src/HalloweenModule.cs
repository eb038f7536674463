using UnityEngine;
using HalloweenData;

/**
 * The Halloween pumpkin on the home panel. SetContent(null) asks HalloweenProxy for the next pumpkin,
 * which the proxy hands back through SetContent; a tap claims the pumpkin's reward.
 */
public class HalloweenModule : MonoBehaviour
{
	private HallweenItemVO item;

	public void SetContent(HallweenItemVO item)
	{
		this.item = item;
		if (item == null)
		{
			HalloweenProxy proxy = ApplicationFacade.Instance.RetrieveProxy(HalloweenProxy.NAME) as HalloweenProxy;
			if (proxy != null)
			{
				proxy.View = this;
				proxy.GetNextItem();
			}
		}
	}

	/** A tap on the pumpkin claims its reward. */
	void OnClick()
	{
		if (item != null)
		{
			(ApplicationFacade.Instance.RetrieveProxy(HalloweenProxy.NAME) as HalloweenProxy).ClaimReward(item.id);
		}
	}
}
