// Stand-in for NGUI's tweens (TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenColor) and the game's Uniform* tweens, which move at an even pace whatever the method and curve.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	/** A tween left unset (as a blank stand-in object gets it) starts and ends where the object is. */
	void Awake()
	{
		// A tween really set to run from zero to zero is also treated as unset here. NGUI's own
		// tweens keep the ends they were given on Awake.
		if (from == Vector3.zero && to == Vector3.zero)
		{
			from = position;
			to = from;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		position = from * (1f - factor) + to * factor;
	}

	/** Moves go from where it is to pos (local) over duration. */
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	/** A tween left unset (as a blank stand-in object gets it) starts and ends where the object is. */
	void Awake()
	{
		if (from == Vector3.one && to == Vector3.one)
		{
			from = scale;
			to = from;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		scale = from * (1f - factor) + to * factor;
	}

	/** Scales go from its scale to scale over duration. */
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion rotation
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	/** A tween left unset (as a blank stand-in object gets it) starts and ends where the object is. */
	void Awake()
	{
		if (from == Vector3.zero && to == Vector3.zero)
		{
			from = rotation.eulerAngles;
			to = from;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		rotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;
	UIPanel mPanel;
	bool mFound;

	/** The alpha of the widget on this object, else of its panel, else of the first widget under it. */
	public float alpha
	{
		get
		{
			Find();
			return mWidget != null ? mWidget.alpha : (mPanel != null ? mPanel.alpha : 1f);
		}
		set
		{
			Find();
			if (mWidget != null)
			{
				mWidget.alpha = value;
			}
			else if (mPanel != null)
			{
				mPanel.alpha = value;
			}
		}
	}

	void Find()
	{
		if (mFound && (mWidget != null || mPanel != null))
		{
			return;
		}
		mFound = true;
		UIWidget[] widgets = GetComponents<UIWidget>();
		UIPanel[] panels = GetComponents<UIPanel>();
		mWidget = widgets.Length > 0 ? widgets[0] : null;
		mPanel = panels.Length > 0 ? panels[0] : null;
		if (mWidget == null && mPanel == null)
		{
			mWidget = GetComponentInChildren<UIWidget>();
		}
	}

	/** A tween left unset (as a blank stand-in object gets it) starts and ends where the object is. */
	void Awake()
	{
		if (from == 1f && to == 1f)
		{
			from = alpha;
			to = from;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	/** The colour of the widget on this object, else of the first widget under it. */
	public Color color
	{
		get
		{
			Find();
			return mWidget != null ? mWidget.color : Color.white;
		}
		set
		{
			Find();
			if (mWidget != null)
			{
				mWidget.color = value;
			}
		}
	}

	void Find()
	{
		if (mWidget == null)
		{
			UIWidget[] widgets = GetComponents<UIWidget>();
			mWidget = widgets.Length > 0 ? widgets[0] : GetComponentInChildren<UIWidget>();
		}
	}

	/** A tween left unset (as a blank stand-in object gets it) starts and ends where the object is. */
	void Awake()
	{
		if (from == Color.white && to == Color.white)
		{
			from = color;
			to = from;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	/** Turns the widget's colour from what it is to color over duration. */
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class UniformTweenPosition : TweenPosition
{
	protected override float Ease(float val)
	{
		return val;
	}
}

public class UniformTweenScale : TweenScale
{
	protected override float Ease(float val)
	{
		return val;
	}
}

public class UniformTweenAlpha : TweenAlpha
{
	protected override float Ease(float val)
	{
		return val;
	}
}
