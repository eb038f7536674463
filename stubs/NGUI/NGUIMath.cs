// Stand-in for NGUI's NGUIMath: the bounds of the widgets under a transform (from each widget's size, pivot and transform) and the half-pixel offset.
using UnityEngine;

public static class NGUIMath
{
	/** The bounds of the active widgets under trans, in its own space; zero when there are none. */
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	/** The bounds of the active widgets under child, in root's space; zero when there are none. */
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		return Calculate(child, root);
	}

	/** The bounds of the active widgets under trans, in world space; zero when there are none. */
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return Calculate(trans, null);
	}

	static Bounds Calculate(Transform under, Transform space)
	{
		if (under == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		bool any = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		foreach (UIWidget w in under.GetComponentsInChildren<UIWidget>(false))
		{
			Vector3 lo;
			Vector3 hi;
			w.GetLocalCorners(out lo, out hi);
			Transform t = w.cachedTransform;
			Vector3[] corners =
			{
				t.TransformPoint(new Vector3(lo.x, lo.y, 0f)),
				t.TransformPoint(new Vector3(lo.x, hi.y, 0f)),
				t.TransformPoint(new Vector3(hi.x, hi.y, 0f)),
				t.TransformPoint(new Vector3(hi.x, lo.y, 0f))
			};
			foreach (Vector3 world in corners)
			{
				Vector3 p = space != null ? space.InverseTransformPoint(world) : world;
				if (!any)
				{
					any = true;
					min = p;
					max = p;
				}
				else
				{
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
			}
		}
		if (!any)
		{
			// With no widgets, the absolute bounds sit at the world origin here. NGUI centres them
			// on the transform's position.
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Bounds b = new Bounds(min, Vector3.zero);
		b.Encapsulate(max);
		return b;
	}

	/** Direct3D 9 needs positions moved by half a pixel; no renderer here does, so the position is kept. */
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale)
	{
		return pos;
	}
}
