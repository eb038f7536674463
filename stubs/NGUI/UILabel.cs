// Stand-in for NGUI's UILabel: keeps its text (telling OnTextChanged listeners), font, colour and wrapping settings, and measures the text for layout.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineWidth;
	[SerializeField] bool mEncoding = true;
	[SerializeField] bool mShrinkToFit;

	/** Told the old and the new text whenever the text changes. */
	public Action<string, string> OnTextChanged;

	public string text
	{
		get { return mText; }
		set
		{
			string next = value ?? "";
			if (next == mText)
			{
				return;
			}
			string last = mText;
			mText = next;
			if (OnTextChanged != null)
			{
				OnTextChanged(last, next);
			}
		}
	}

	/** Sets the text from any value: its string form, or empty for null. */
	public void SetLabel(object value)
	{
		text = value == null ? string.Empty : value.ToString();
	}

	public UIFont font
	{
		get
		{
			if (mFont == null && gameObject.placeholderDepth >= 0)
			{
				// a prefab's label always has its font: a placeholder's gets a blank one
				mFont = GameObject.Placeholder("font", false).AddComponent<UIFont>();
			}
			return mFont;
		}
		set { mFont = value; }
	}

	/** The width in pixels past which lines wrap; 0 for no wrapping. */
	public int lineWidth
	{
		get { return mMaxLineWidth; }
		set { mMaxLineWidth = value; }
	}

	/** Whether [RRGGBB] and [-] colour codes in the text are read as colours rather than shown. */
	public bool supportEncoding
	{
		get { return mEncoding; }
		set { mEncoding = value; }
	}

	public bool shrinkToFit
	{
		get { return mShrinkToFit; }
		set { mShrinkToFit = value; }
	}

	/** The text as it is printed (no line breaks are added here). */
	public string processedText
	{
		get { return mText; }
	}

	/** The printed size of the text in units of the font size (the label's scale turns it into pixels). */
	public override Vector2 relativeSize
	{
		get
		{
			float wrap = 0f;
			float scale = cachedTransform.localScale.x;
			if (mMaxLineWidth > 0 && scale > 0f)
			{
				wrap = mMaxLineWidth / scale;
			}
			return UIFont.Measure(mText, mEncoding, wrap);
		}
	}

	/** Scales the label to its font's size, as NGUI prints one pixel per texel. */
	public override void MakePixelPerfect()
	{
		if (mFont != null)
		{
			Vector3 s = cachedTransform.localScale;
			cachedTransform.localScale = new Vector3(mFont.size, mFont.size, s.z);
		}
	}
}
