// Stand-in for the game's EXT_PrintWriter: types a text into the UILabel of its object a few characters per second (colour codes appear whole), until finished or told to finish.
using UnityEngine;

public class EXT_PrintWriter : MonoBehaviour
{
	public float charsPerSecond = 30f;

	string mText = "";
	float mShown;

	UILabel label
	{
		get { return GetComponent<UILabel>(); }
	}

	/** Starts typing a text from its first character. */
	public void SetText(string text)
	{
		mText = text ?? "";
		mShown = 0f;
		enabled = true;
		Show();
	}

	/** Clears the label and stops typing. */
	public void SetEmpty()
	{
		mText = "";
		mShown = 0f;
		Show();
	}

	public bool IsFinished()
	{
		return mShown >= mText.Length;
	}

	/** Shows the whole text at once. */
	public void Finish()
	{
		mShown = mText.Length;
		Show();
	}

	void Update()
	{
		if (!IsFinished())
		{
			mShown = Mathf.Min(mText.Length, mShown + charsPerSecond * Time.deltaTime);
			Show();
		}
	}

	void Show()
	{
		UILabel l = label;
		if (l == null)
		{
			return;
		}
		int n = Mathf.Min(mText.Length, Mathf.FloorToInt(mShown));
		while (n < mText.Length && n > 0 && InCode(n))
		{
			n++;
		}
		l.text = mText.Substring(0, n);
	}

	/** Whether cutting before index i would split a [RRGGBB] or [-] colour code. */
	bool InCode(int i)
	{
		int open = mText.LastIndexOf('[', i - 1);
		if (open < 0)
		{
			return false;
		}
		int close = mText.IndexOf(']', open);
		return close >= i && (close - open == 7 || close - open == 2);
	}
}
