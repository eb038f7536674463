/*
 * Counts down a remaining time given in seconds and shows it as day, hour and minute labels each
 * frame. When it reaches zero minutes it posts a leave-guild notification once and sets the static
 * CantAccessGuild flag.
 */
using UnityEngine;

public class CountDownControl : MonoBehaviour {

	public static bool CantAccessGuild = false;

	public UILabel day;
	public UILabel dayValue;
	public UILabel hour;
	public UILabel hourValue;
	public UILabel min;
	public UILabel minValue;
	/// <summary>
	/// A value of -1 means no countdown is running, so Update does nothing until SetContent is
	/// called.
	/// </summary>
	double lifesec = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		UpdateLiftTime();
	}

	void UpdateLiftTime(){
		if(lifesec==-1){
			return;
		}
		lifesec -= Time.deltaTime;
		int day, hour, min;
		PrideRo.Utils.ts2SeperateDHM((long)lifesec, out day, out hour, out min);
		dayValue.text = day.ToString();
		hourValue.text = hour.ToString();
		minValue.text =min.ToString();
		if(day==0 && hour==0 && min<=0){

			ApplicationFacade.Instance.SendNotification("notification_leave_guild_success");
			lifesec = -1;
			CantAccessGuild = true;
		}
	}

	public void SetContent(int life){
		// 60 seconds are added to the given life, so SetContent(120) starts the countdown at 180
		// seconds.
		lifesec = life+60;
	}
}
