// Stand-in for NGUI's UITable: lays its children out in rows of `columns` cells sized to the widest and tallest child of each column and row, then tells onReposition.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public enum Direction
	{
		Down,
		Up
	}

	public enum EHorizontalAlign
	{
		Left,
		Center,
		Right
	}

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;
	public OnReposition onReposition;

	[SerializeField] EHorizontalAlign mHorizontalAlign = EHorizontalAlign.Left;
	bool mStarted;

	/** Where the laid-out block sits horizontally: starting at x = 0, centred on it, or ending at it. */
	public EHorizontalAlign HorizontalAlign
	{
		get { return mHorizontalAlign; }
		set
		{
			if (mHorizontalAlign != value)
			{
				mHorizontalAlign = value;
				repositionNow = true;
			}
		}
	}

	/** The children laid out: active ones only when hideInactive, by name when sorted. */
	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			foreach (Transform t in transform)
			{
				if (!hideInactive || t.gameObject.activeSelf)
				{
					list.Add(t);
				}
			}
			if (sorted)
			{
				NGUITools.StableSort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
			}
			return list;
		}
	}

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			Reposition();
		}
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		repositionNow = false;
		List<Transform> list = children;
		int count = list.Count;
		int cols = columns > 0 ? columns : Mathf.Max(count, 1);
		int rows = (count + cols - 1) / cols;
		Bounds[] bounds = new Bounds[count];
		float[] widths = new float[cols];
		float[] heights = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < count; i++)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			Vector3 scale = list[i].localScale;
			b.SetMinMax(Vector3.Scale(b.min, scale), Vector3.Scale(b.max, scale));
			bounds[i] = b;
			widths[i % cols] = Mathf.Max(widths[i % cols], b.size.x);
			heights[i / cols] = Mathf.Max(heights[i / cols], b.size.y);
		}
		float totalWidth = 0f;
		foreach (float w in widths)
		{
			totalWidth += w + padding.x * 2f;
		}
		float shift = mHorizontalAlign == EHorizontalAlign.Center ? -totalWidth * 0.5f : (mHorizontalAlign == EHorizontalAlign.Right ? -totalWidth : 0f);
		for (int i = 0; i < count; i++)
		{
			int col = i % cols;
			int row = i / cols;
			float left = shift + padding.x;
			for (int c = 0; c < col; c++)
			{
				left += widths[c] + padding.x * 2f;
			}
			float top = padding.y;
			for (int r = 0; r < row; r++)
			{
				top += heights[r] + padding.y * 2f;
			}
			Bounds b = bounds[i];
			float y = direction == Direction.Down ? -top - b.max.y : top - b.min.y;
			list[i].localPosition = new Vector3(left - b.min.x, y, list[i].localPosition.z);
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}
}
