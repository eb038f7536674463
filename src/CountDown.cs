/*
 * Shows a countdown of whole seconds in an NGUI label and reports when it runs out, through a
 * callback, an optional SendMessage and optional hiding of the label. Setting CountDownSecond,
 * directly or through SetCountDown, records the start moment and enables the component. Update
 * then redraws the label only when the whole number of seconds left changes, formatting it by
 * timeFormat with an optional colour prefix, localization template, prefix and suffix. With
 * bRealTime the expiry is measured against real time since startup, so pausing or time scale do
 * not stretch it; otherwise countDown is reduced by scaled frame time.
 */
using UnityEngine;
using System;

public class CountDown : MonoBehaviour {
	public enum TimeFormat {
		SECOND,
		HOUR_MINUTE_SECOND,
		DAY_HOUR_MINUTE,
		HOUR_Minute
	}

	public TimeFormat timeFormat;
	private float baseTime;
	public string localizationKey;
	public UILabel lab_text;
	public GameObject eventHandler;
	public string fundName;
	public string colorStr;
	public bool bEndHide;
	public bool bAutoChangeFormat;
	/// <summary>
	/// -1 means no countdown has been set yet; any value at or below zero assigned through
	/// CountDownSecond finishes the countdown at once.
	/// </summary>
	private float countDown = -1;
	/// <summary>
	/// Holds the last whole number drawn; it is reset to -1 on every new countdown so the first
	/// Update always redraws, even when the number is unchanged.
	/// </summary>
	private int lastText = -1;
	public int timeColorLimit = -1;

	public string prefix = string.Empty;
	public string suffix = string.Empty;
	public Action<GameObject> OnTimeUp;
	public bool bRealTime = true;

	private void Start(){
		if(lab_text == null){
			lab_text = GetComponent<UILabel>();
		}
	}

	public float CountDownSecond {
		get {
			return countDown;
		}
		set {
			countDown = value;
			lastText = -1;
			baseTime = Time.realtimeSinceStartup;
			// A non-positive value counts as already finished: the component is disabled, the
			// label is hidden when bEndHide is set, and OnTimeUp fires synchronously inside this
			// setter.
			bool hide_flag = countDown <= 0;
			this.enabled = !hide_flag;
			EndHide(!hide_flag);
			if(hide_flag && OnTimeUp != null) {
				OnTimeUp(this.gameObject);
			}

			// The format is picked from the starting value here, and Update picks it again from
			// each new remaining value.
			if( bAutoChangeFormat ) {
				ChangeTimeFormat( value );
			}
		}
	}

	/// <summary>
	/// OnTimeUp is replaced, so calling without a handler clears an earlier one. It is assigned
	/// before CountDownSecond because a zero or negative second fires it immediately.
	/// </summary>
	public CountDown SetCountDown(int second, Action<GameObject> TimeUpEvent = null){
		OnTimeUp = TimeUpEvent;
		CountDownSecond = second;
		return this;
	}

	public CountDown SetString(string prefix, string suffix = null){
		this.prefix = prefix;
		this.suffix = suffix;
		return this;
	}

	void Update () {
		bool flag = false;
		if(bRealTime){
			flag = baseTime + countDown < Time.realtimeSinceStartup;
		} else {
			flag = countDown <= 0;
			countDown -= Time.deltaTime;
		}
		if (flag) {
			if (eventHandler != null && !string.IsNullOrEmpty(fundName)) {
				eventHandler.SendMessage (fundName, SendMessageOptions.DontRequireReceiver);
			}
			this.enabled = false;
			EndHide(false);
			if(OnTimeUp != null) {
				OnTimeUp(this.gameObject);
			}
		} else {
			// Casting truncates toward zero, so 5.9 seconds left is shown as 5.
			int tmptext = (int)(countDown - Time.realtimeSinceStartup + baseTime);
			if (lastText != tmptext) {
				lastText = tmptext;
				string tmpcolor = string.Empty;
				// colorStr is prepended only when the limit is positive and the time left is below
				// it; for example, with a limit of 10, 9 seconds left gets the colour and 10 does
				// not.
				if (timeColorLimit > 0 && lastText < timeColorLimit) {
					tmpcolor = colorStr;
				}
				if (lab_text != null) {
					string text = string.Empty;
					switch(timeFormat){
					case TimeFormat.SECOND:
						text = tmpcolor + lastText.ToString();
						break;
					case TimeFormat.HOUR_MINUTE_SECOND:
						text = tmpcolor + PrideRo.Utils.ts2HMS(lastText);
						break;
					case TimeFormat.DAY_HOUR_MINUTE:
						text = tmpcolor + PrideRo.Utils.ts2DHM(lastText);
						break;
					// This format never gets the colour prefix.
					case TimeFormat.HOUR_Minute:
						text = PrideRo.Utils.ts2HM(lastText);
						break;
					}
					// With a localizationKey, the formatted time is passed as the argument of the
					// localized string rather than shown on its own.
					lab_text.text = prefix + (!string.IsNullOrEmpty(localizationKey) ? DataStr.getString(localizationKey, text) : text) + suffix;
				}
			}

			if( bAutoChangeFormat ) {
				ChangeTimeFormat( tmptext );
			}
		}
	}

	/// <summary>
	/// Does nothing unless bEndHide is set. show=false hides the label's object and show=true
	/// brings it back.
	/// </summary>
	void EndHide(bool show){
		if(bEndHide){
			lab_text.gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// Times up to 86400 seconds (one day) use hours:minutes:seconds and longer ones use
	/// days/hours/minutes; SECOND is never chosen here. For example, 90000 gives DAY_HOUR_MINUTE.
	/// </summary>
	private void ChangeTimeFormat( float time ) {
		TimeFormat format = TimeFormat.SECOND;
		if( time <= 86400 ) {
			format = TimeFormat.HOUR_MINUTE_SECOND;
		}
		else {
			format = TimeFormat.DAY_HOUR_MINUTE;
		}
		timeFormat = format;
	}
}
