using UnityEngine;

/**
 * Switches the enhance screen between its plain view and the auto-enhance views, and passes the card page's
 * events on to the enhance view.
 */
public class AutoEnhanceMain : MonoBehaviour, ICardPageObserver
{
	public enum ViewStatus
	{
		/** the plain enhance view, no auto-enhance view shown */
		None = 0
	}

	public EnhanceView enhanceView;
	/** the views of each status, indexed by ViewStatus */
	public GameObject[] statusViews;

	public void ShowView(ViewStatus status)
	{
		for (int i = 0; i < statusViews.Length; i++)
		{
			if (statusViews[i] != null)
			{
				statusViews[i].SetActive(i == (int)status);
			}
		}
	}

	public PageEventHandlerResult OnCardDragIn(UICardPageItem item)
	{
		return enhanceView.OnCardDragIn(item);
	}

	public PageEventHandlerResult OnCardItemClicked(UICardPageItem item)
	{
		return enhanceView.OnCardItemClicked(item);
	}

	public PageEventHandlerResult OnStartDragInCard(UICardPageItem item)
	{
		return enhanceView.OnStartDragInCard(item);
	}

	public PageEventHandlerResult OnCardItemMarkedInquire(UICardPageItem item, bool bDesiredMarked)
	{
		return enhanceView.OnCardItemMarkedInquire(item, bDesiredMarked);
	}

	public void OnCardItemMarkedNotification(UICardPageItem item, bool bDesiredMarked)
	{
		enhanceView.OnCardItemMarkedNotification(item, bDesiredMarked);
	}
}
