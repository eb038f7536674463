using UnityEngine;
using PrivetorLab.Core;
using PrideRo;

/**
 * The monthly card: the days left, today's gems (collect button, or the time to the next collect)
 * and the buy button while the card may be bought again; the buttons send MonthlyCardConstants'
 * actions to actionHandler.
 */
public class MonthlyCardView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public UILabel daysLabel;
	public UILabel collectLabel;
	public GameObject collectButton;
	public GameObject buyButton;
	public GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(collectButton).onClick = delegate(GameObject go) { actionHandler.handleAction(MonthlyCardConstants.ACTION_COLLECT, null, this); };
		UIEventListener.Get(buyButton).onClick = delegate(GameObject go) { actionHandler.handleAction(MonthlyCardConstants.ACTION_BUY_MORE, null, this); };
		UIEventListener.Get(closeButton).onClick = delegate(GameObject go) { actionHandler.handleAction(MonthlyCardConstants.ACTION_CLOSE, null, this); };
	}

	/** secondsToCollect: 0 when today's gems can be collected, below 0 when there is no card */
	public void SetContent(int daysLeft, int secondsToCollect, bool canBuy)
	{
		daysLabel.text = daysLeft.ToString();
		collectButton.SetActive(secondsToCollect == 0);
		collectLabel.text = secondsToCollect > 0 ? Utils.FormatDowncount(secondsToCollect, true) : string.Empty;
		buyButton.SetActive(canBuy);
	}
}
