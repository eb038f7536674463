// Stand-in for the game's Ext_UIAnchor: puts its object at a side or corner of the screen (or of a widget), plus a relative and a pixel offset, at start and on Reanchor.
using UnityEngine;

public class Ext_UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center
	}

	public Side side = Side.Center;
	public UIWidget widgetContainer;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	void Start()
	{
		Reanchor();
	}

	/** Moves the object to its anchor point now (keeping its depth). */
	public void Reanchor()
	{
		Vector2 min;
		Vector2 max;
		Transform space = UIRoot.list.Count > 0 ? UIRoot.list[0].transform : null;
		if (widgetContainer != null)
		{
			Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(widgetContainer.transform);
			Vector3 lo = space != null ? space.InverseTransformPoint(b.min) : b.min;
			Vector3 hi = space != null ? space.InverseTransformPoint(b.max) : b.max;
			min = new Vector2(Mathf.Min(lo.x, hi.x), Mathf.Min(lo.y, hi.y));
			max = new Vector2(Mathf.Max(lo.x, hi.x), Mathf.Max(lo.y, hi.y));
		}
		else
		{
			max = new Vector2(UIRoot.screenWidth * 0.5f, UIRoot.screenHeight * 0.5f);
			min = -max;
		}
		Vector2 size = max - min;
		Vector2 p = (min + max) * 0.5f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft)
		{
			p.x = min.x;
		}
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight)
		{
			p.x = max.x;
		}
		if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight)
		{
			p.y = max.y;
		}
		else if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight)
		{
			p.y = min.y;
		}
		p += Vector2.Scale(relativeOffset, size) + pixelOffset;
		Vector3 world = space != null ? space.TransformPoint(new Vector3(p.x, p.y, 0f)) : new Vector3(p.x, p.y, 0f);
		Transform t = transform;
		float z = t.localPosition.z;
		t.position = world;
		Vector3 local = t.localPosition;
		local.z = z;
		t.localPosition = local;
	}
}
