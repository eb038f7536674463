using UnityEngine;

/**
 * Tip of the big arena screen about its special (dummy) item: the item's picture, the arenas it counts in and the time it stays.
 */
public class ArenaDummyItemInfoPic : MonoBehaviour
{
	public OTA_UITexture icon;
	public UILabel lb_countdown;
	public UILabel lb_tags;

	int secondsLeft;

	/** tags: string keys of the arenas the item is used in */
	public void SetContent(int itemId, int countdown, string[] tags)
	{
		secondsLeft = countdown;
		icon.SetItemRes(itemId);
		if (lb_tags != null)
		{
			string text = string.Empty;
			if (tags != null)
			{
				foreach (string tag in tags)
				{
					text += (text.Length > 0 ? "\n" : string.Empty) + DataStr.getString(tag);
				}
			}
			lb_tags.text = text;
		}
		ShowCountdown();
	}

	/** called once a second */
	public void OnTimeTick(object sender, SimpleEventArgs args)
	{
		if (secondsLeft > 0)
		{
			secondsLeft--;
			ShowCountdown();
		}
	}

	void ShowCountdown()
	{
		lb_countdown.text = PrideRo.Utils.ts2HMS(secondsLeft);
	}
}
