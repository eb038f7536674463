// Stand-in for NGUI's UIScrollBar: a scroll position and bar size from 0 to 1 and an alpha for its sprites, telling onDragFinished after a drag.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public UISprite background;
	public UISprite foreground;
	public OnDragFinished onDragFinished;

	[SerializeField] float mScroll;
	[SerializeField] float mSize = 1f;

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			mScroll = Mathf.Clamp01(value);
		}
	}

	public float barSize
	{
		get { return mSize; }
		set
		{
			mSize = Mathf.Clamp01(value);
		}
	}

	/** The alpha of the bar's sprites. */
	public float alpha
	{
		get
		{
			if (foreground != null)
			{
				return foreground.alpha;
			}
			return background != null ? background.alpha : 1f;
		}
		set
		{
			if (foreground != null)
			{
				foreground.alpha = value;
			}
			if (background != null)
			{
				background.alpha = value;
			}
		}
	}

	void OnPress(bool isPressed)
	{
		if (!isPressed && onDragFinished != null)
		{
			onDragFinished();
		}
	}
}
