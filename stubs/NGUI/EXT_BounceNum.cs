// Stand-in for the game's EXT_BounceNum: a number on the UILabel of its object that counts up or down to a new value over a time.
using UnityEngine;

public class EXT_BounceNum : MonoBehaviour
{
	float mFrom;
	float mTo;
	float mDuration;
	float mTime;

	UILabel label
	{
		get { return GetComponent<UILabel>(); }
	}

	/** Shows a number at once. */
	public void ResetTo(int num)
	{
		mFrom = num;
		mTo = num;
		mDuration = 0f;
		mTime = 0f;
		Show(num);
	}

	/** Counts from the number shown to num over duration seconds (at once when 0). */
	public void SetNumber(int num, float duration)
	{
		mFrom = Current();
		mTo = num;
		mDuration = duration;
		mTime = 0f;
		enabled = true;
		if (duration <= 0f)
		{
			Show(num);
		}
	}

	float Current()
	{
		return mDuration > 0f ? Mathf.Lerp(mFrom, mTo, mTime / mDuration) : mTo;
	}

	void Update()
	{
		if (mDuration > 0f && mTime < mDuration)
		{
			mTime = Mathf.Min(mDuration, mTime + Time.deltaTime);
			Show(Current());
		}
	}

	void Show(float value)
	{
		UILabel l = label;
		if (l != null)
		{
			l.text = Mathf.RoundToInt(value).ToString();
		}
	}
}
