using System;
using UnityEngine;

/**
 * A label that counts a time down (mm:ss / hh:mm:ss) and calls back when it reaches zero.
 */
public class TimerLabel : MonoBehaviour
{
	public UILabel timerLabel;

	float remainTime;
	Action finishCallback;
	bool running;

	public void Init(float remainSeconds, Action onFinish)
	{
		remainTime = remainSeconds;
		finishCallback = onFinish;
		running = remainSeconds > 0;
		ShowTime();
		if (!running && onFinish != null)
			onFinish();
	}

	void Update()
	{
		if (!running)
			return;
		remainTime -= Time.deltaTime;
		if (remainTime <= 0)
		{
			remainTime = 0;
			running = false;
			ShowTime();
			if (finishCallback != null)
				finishCallback();
			return;
		}
		ShowTime();
	}

	void ShowTime()
	{
		if (timerLabel != null)
			timerLabel.text = ABP.ComputeTimeString(Mathf.CeilToInt(remainTime));
	}
}
