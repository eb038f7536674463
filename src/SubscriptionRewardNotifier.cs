using UnityEngine;

/** Red alert mark of a reward item that holds an unclaimed subscription box. */
public class SubscriptionRewardNotifier : MonoBehaviour
{
	public GameObject redAlert;

	public void setRedAlert(bool show)
	{
		if (redAlert != null)
		{
			redAlert.SetActive(show);
		}
	}
}
