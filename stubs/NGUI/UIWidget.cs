// Stand-in for NGUI's UIWidget: the base of what NGUI draws; nothing is drawn here, but colour, alpha, depth and pivot are kept and its size feeds the layout maths.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth;
	protected Transform mTrans;

	public virtual Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public virtual float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			color = c;
		}
	}

	public virtual Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	/** The panel this widget belongs to: the nearest one above it. */
	public UIPanel panel
	{
		get { return NGUITools.FindInParents<UIPanel>(gameObject); }
	}

	/** The alpha seen on screen: the widget's own times its panel's. */
	internal float finalAlpha
	{
		get
		{
			UIPanel p = panel;
			return p != null ? alpha * p.alpha : alpha;
		}
	}

	public bool isVisible
	{
		get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; }
	}

	/** The widget's size before its transform's scale: a unit quad, or the text's size for a label. */
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	/** Where the pivot sits in the widget's rectangle: x from 0 (left) to 1 (right), y from 0 (bottom) to 1 (top). */
	internal Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	/** The corners of the widget in its own space (before scale): min and max. */
	internal void GetLocalCorners(out Vector3 min, out Vector3 max)
	{
		Vector2 size = relativeSize;
		Vector2 po = pivotOffset;
		min = new Vector3(-po.x * size.x, -po.y * size.y, 0f);
		max = new Vector3(min.x + size.x, min.y + size.y, 0f);
	}

	public virtual void MakePixelPerfect()
	{
	}
}
