// Stand-in for NGUI's UIGrid: lays its children out in cells of cellWidth by cellHeight, maxPerLine to a line, in child order, by name when sorted, or by the game's comparison.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;

	Comparison<Transform> mComparison;
	bool mStarted;

	/** Orders the children by this comparison at each later reposition. */
	public void RepositionComparasion(Comparison<Transform> comparison)
	{
		mComparison = comparison;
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

	/** Puts each child at its cell: along x (or y for vertical), starting a new line after maxPerLine when that is set. */
	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		repositionNow = false;
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
		{
			if (!hideInactive || t.gameObject.activeSelf)
			{
				list.Add(t);
			}
		}
		if (mComparison != null)
		{
			NGUITools.StableSort(list, mComparison);
		}
		else if (sorted)
		{
			NGUITools.StableSort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
		}
		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, depth) : new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
