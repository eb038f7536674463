using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of page dots under UIDraggablePages: one dot per page (at most maxDots),
/// a marker on the current page's dot, and a click on a dot goes to its page.
/// With more pages than dots, the dots scroll along with the current page (or, without scrolling,
/// each dot stands for a share of the pages).
/// </summary>
public class PagesIndicator : MonoBehaviour
{
	/** the dot cloned for each page */
	public PDotItem dot4Clone;
	/** the marker put on the current page's dot */
	public Transform dotCurrent;
	public float dotSpacing = 20f;

	private Transform mRoot;
	private Action<int> mOnPageClick;
	private int mMaxDots = 8;
	private bool mScroll = true;
	private int mPageCount;
	private int mCurrentPage;
	private int mFirstPage;
	private List<PDotItem> mDots = new List<PDotItem>();

	public void Init(int pageNum, Transform root, Action<int> onPageClick, int maxDots = 8, bool scroll = true)
	{
		mRoot = root != null ? root : transform;
		mOnPageClick = onPageClick;
		mMaxDots = Mathf.Max(1, maxDots);
		mScroll = scroll;
		mCurrentPage = 0;
		SetMaxPageCount(pageNum);
	}

	public void SetMaxPageCount(int pageNum)
	{
		mPageCount = Mathf.Max(0, pageNum);
		BuildDots(Mathf.Min(mPageCount, mMaxDots));
		SetPage(mCurrentPage);
	}

	public void SetPage(int page)
	{
		mCurrentPage = mPageCount > 0 ? Mathf.Clamp(page, 0, mPageCount - 1) : 0;

		int dotCount = mDots.Count;
		if (dotCount == 0)
		{
			if (dotCurrent != null)
			{
				dotCurrent.gameObject.SetActive(false);
			}
			return;
		}

		int currentDot;
		if (mPageCount <= dotCount)
		{
			mFirstPage = 0;
			currentDot = mCurrentPage;
		}
		else if (mScroll)
		{
			mFirstPage = Mathf.Clamp(mCurrentPage - dotCount / 2, 0, mPageCount - dotCount);
			currentDot = mCurrentPage - mFirstPage;
		}
		else
		{
			mFirstPage = 0;
			currentDot = mCurrentPage * dotCount / mPageCount;
		}

		for (int i = 0; i < dotCount; i++)
		{
			mDots[i].pageIdx = DotPage(i);
		}

		if (dotCurrent != null)
		{
			dotCurrent.gameObject.SetActive(true);
			dotCurrent.localPosition = mDots[currentDot].transform.localPosition;
		}
	}

	/** the page a dot stands for */
	private int DotPage(int dot)
	{
		if (mPageCount <= mDots.Count || mScroll)
		{
			return mFirstPage + dot;
		}
		return dot * mPageCount / mDots.Count;
	}

	private void BuildDots(int count)
	{
		if (dot4Clone == null)
		{
			return;
		}

		dot4Clone.gameObject.SetActive(false);
		while (mDots.Count < count)
		{
			PDotItem dot = UnityEngine.Object.Instantiate(dot4Clone) as PDotItem;
			dot.transform.parent = mRoot;
			dot.transform.localScale = dot4Clone.transform.localScale;
			dot.gameObject.SetActive(true);
			mDots.Add(dot);
		}
		while (mDots.Count > count)
		{
			int last = mDots.Count - 1;
			UnityEngine.Object.Destroy(mDots[last].gameObject);
			mDots.RemoveAt(last);
		}

		float start = -(count - 1) * dotSpacing * 0.5f;
		for (int i = 0; i < count; i++)
		{
			PDotItem dot = mDots[i];
			dot.transform.localPosition = new Vector3(start + i * dotSpacing, 0f, 0f);
			dot.dotClickAction = OnDotClick;
		}
	}

	private void OnDotClick(int page)
	{
		if (mOnPageClick != null)
		{
			mOnPageClick(page);
		}
	}
}
