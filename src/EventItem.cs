/*
 * One row in the event list. It shows the event name and icon and raises onEventItemClick when
 * clicked. It runs a once-per-second countdown to the event's end time, which hides itself for
 * events marked isAlways or once time runs out.
 */
using UnityEngine;
using PrideRo;

public class EventItem : MonoBehaviour
{
	public delegate void clickDelegate(EventItem item);
	public clickDelegate onEventItemClick;

	public string posId;
	public UISprite light1;
	public UISprite light2;
	public UILabel text1;
	public UILabel text2;
	public UILabel text3;
	public EventItemInfo data;
	public GameObject goImg;
	public OTA_UITexture banner;
	public GameObject countDownObj;

	/// <summary>
	/// Seconds left until the event's endTime, counted down by UpdateTime.
	/// </summary>
	int dc;
	bool isAlways;

	void Start ()
	{
		UIEventListener.Get(this.gameObject).onClick = OnButtonClick;
	}

	public void OnButtonClick(GameObject go)
	{
		if(onEventItemClick != null) {
			onEventItemClick(this);
		}
	}

	public void SetContent (EventItemInfo e)
	{
        data = e;
		posId = e.posID;
		RefreshEventCenterIcon();
		
		PrideRo.Utils.SetLabel(text1, e.name);

		isAlways = e.isAlways;
		// The countdown repeats every second only when time remains. UpdateTime is also called
		// once right away so the label updates immediately.
		dc = (int)(e.endTime - PrideRo.Utils.getUnixTime_UTC_NOW());
		if (dc > 0) {
			CancelInvoke("UpdateTime");
			InvokeRepeating("UpdateTime", 1, 1);
		}
		UpdateTime();
	}

	void UpdateTime()
	{
		dc --;
		if (dc < 0 || isAlways) {
			//event is running forever, do not show time.
			//time is out , hide it
			PrideRo.Utils.SetLabel(text2, null);
			this.countDownObj.SetActive(false);
			CancelInvoke("UpdateTime");
		} else {
			if(!this.countDownObj.activeSelf) {
				this.countDownObj.SetActive(true);
			}
			// Above one day, a day-based format is used. Below that, an hour-based one is used,
			// and it turns red under an hour. For example, 5000 seconds uses the hour format in
			// the default color.
			if (dc > 24 * 3600) {
				text2.text = PrideRo.Utils.FormatDowncount(dc, true); 
			} else {
				text2.text = PrideRo.Utils.FormatDowncountByHour(dc);

				if (dc < 3600) {
					text2.color = new Color(255F / 255, 0 / 255, 0 / 255);
				}
			}
		}
	}

	string _getFormatString(long t)
	{
		// Pads to two digits; for example, 7 gives "07".
		return (t < 10) ? "0" + t.ToString() : t.ToString();
	}

    public void RefreshEventCenterIcon() {
		string img2 = data != null ? data.img2 : string.Empty;
		banner.SetEventCenterIcon(img2);
    }
}
