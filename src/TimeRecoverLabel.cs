using UnityEngine;

/**
 * Shows a count that recovers by one every recoverSpeed seconds up to its maximum (e.g. the GvG blood bottles),
 * with the time left until the next one.
 */
public class TimeRecoverLabel : MonoBehaviour
{
	public UILabel valueLabel;
	public UILabel timeLabel;
	public GameObject button;
	public UISprite blood_spr;

	int curValue;
	int maxValue;
	int recoverSpeed;
	float elapsed;

	/** cur/max now; one more every speed seconds, of which elapsedSeconds have already passed */
	public void Init(int cur, int max, int speed, int elapsedSeconds)
	{
		curValue = cur;
		maxValue = max;
		recoverSpeed = speed;
		elapsed = elapsedSeconds;
		Refresh();
	}

	public void SetCurValue(int cur, int max)
	{
		curValue = cur;
		maxValue = max;
		Refresh();
	}

	/** Stops the recovering and clears the time. */
	public void resetValue()
	{
		curValue = 0;
		maxValue = 0;
		recoverSpeed = 0;
		elapsed = 0;
		Refresh();
	}

	void Update()
	{
		if (recoverSpeed <= 0 || curValue >= maxValue)
			return;
		elapsed += Time.deltaTime;
		while (elapsed >= recoverSpeed && curValue < maxValue)
		{
			elapsed -= recoverSpeed;
			curValue++;
		}
		Refresh();
	}

	void Refresh()
	{
		if (valueLabel != null)
			valueLabel.text = curValue + "/" + maxValue;
		if (timeLabel != null)
			timeLabel.text = recoverSpeed > 0 && curValue < maxValue ? ABP.ComputeTimeString(Mathf.CeilToInt(recoverSpeed - elapsed)) : string.Empty;
	}
}
