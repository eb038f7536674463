/*
 * Lays out equal-sized pages in a row and scrolls between them inside a clipping UIPanel, either
 * by drag or by page index; pages step along +x when horizontal and along -y when vertical.
 * InitPage or SetPageNum stores the page size, view window and delegates, then builds each page's
 * bounds. SetCurrentPage tweens the content so the chosen page lines up with the clip edge, and
 * keeps views only for a small window of pages around it: it creates them through OnNewPageView or
 * reuses views that left the window. Drag input arrives through OnDragging and OnDraggOver, which
 * follow the touch on a plane. On release they either flick one page or snap to the page nearest
 * the clip centre.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDraggablePages : MonoBehaviour
{
	public UIPanel ClipPanelOfParent;
    private int CrtPage = 0;
    public int CurrentPage
    {
        get
        {
            return CrtPage;
        }
        // Raises OnCurrentPageChangeEvent on every assignment, even when the value does not
        // change.
        private set
        {
            CrtPage = value;
            if (OnCurrentPageChangeEvent != null)
                OnCurrentPageChangeEvent(CrtPage);
        }
    }
    public System.Action<int> OnCurrentPageChangeEvent;

    bool bIsDragging;
    Plane DetectPlane;
    Vector3 LastTouchPos;
    Bounds BoundsInClipPanelSpace;    
    Vector2 PageSizeInLocalSpace;
    /// <summary>
    /// Each page's bounds in this object's local space, indexed by page; the array length is the
    /// page count that MaxPageNum reports.
    /// </summary>
    Bounds[] PagesBoundsInLocalSpace;
    /// <summary>
    /// Union of all page bounds; CalculateRelativeBounds turns it into the box that limits
    /// dragging.
    /// </summary>
    Bounds BoundsInLocalSpace;
    /// <summary>
    /// Live page views keyed by page index; only pages in the window around the current page keep a
    /// view.
    /// </summary>
    Dictionary<int, GameObject> PagesViewsMap;
    int PagesNumInScreen;

    UIDraggablePages.NewPageViewDelegate OnNewPageView;
    UIDraggablePages.SetPageContentDelegate OnSetPageContent;
	UIDraggablePages.SwitchPageDelegate OnSwitchPage;
    public PagesIndicator PageIndicatorObj;
	public Vector3 scale = Vector3.one;
    public float MomentumAmount = 35f;	
	/// <summary>
	/// Stays true until the first OnDragging after a press or enable, so StartDrag runs once per
	/// drag.
	/// </summary>
	bool bFirstPressed = true;
    Vector3 mMomentum	= Vector3.zero;

    public bool bVerticalPage = true;

    void Start()
	{
        if (ClipPanelOfParent == null)
        {
            FindPanel();
        }
    }
    void InitPageIconPanel(int maxPageNum)
    { 

		
    }
	
    /// <summary>
    /// Resets drag state, so a drag cut off by disabling the object does not carry on after it is
    /// re-enabled.
    /// </summary>
    void OnEnable()
    {
        bFirstPressed = true;
        bIsDragging = false;
    }

    public void InitPage(int pageNum, Vector2 pageSizeInMySpace, int pagesNumInScreen,
        UIDraggablePages.NewPageViewDelegate newPageDelegate, 
        UIDraggablePages.SetPageContentDelegate setContentDelegate = null,
		UIDraggablePages.SwitchPageDelegate switchPageDelegate = null,
		int pagesIndicatorCountCalmp = 8, bool showScrool = true)
    {
        PagesNumInScreen = pagesNumInScreen;
        // Clear destroys the existing views and drops the page bounds, so AddPages below builds
        // exactly pageNum pages instead of appending.
        Clear();
        if (PagesViewsMap == null)
        {
            PagesViewsMap = new Dictionary<int, GameObject>();
        }
        OnNewPageView = newPageDelegate;
        OnSetPageContent = setContentDelegate;
		OnSwitchPage = switchPageDelegate;

        PageSizeInLocalSpace = pageSizeInMySpace;
        BoundsInLocalSpace = new Bounds(Vector3.zero, Vector3.zero);

        if (PageIndicatorObj != null)
        {
			// SetCurrentPage is handed to the indicator as its page callback.
			PageIndicatorObj.Init(pageNum, PageIndicatorObj.gameObject.transform, SetCurrentPage,pagesIndicatorCountCalmp,showScrool);
        }

        AddPages(pageNum);
    }
    /// <summary>
    /// Appends pageNum pages by rebuilding the array with the old count added and recomputing every
    /// page's bounds; earlier pages get the same bounds again because bounds depend only on index
    /// and page size.
    /// </summary>
    public void AddPages(int pageNum)
    {
        if (PagesBoundsInLocalSpace != null)
        {
            int originCount = PagesBoundsInLocalSpace.Length;
            PagesBoundsInLocalSpace = null;
            pageNum += originCount;
        }
        
        PagesBoundsInLocalSpace = new Bounds[pageNum];        
        // The zeroed component picks the paging axis. Example: vertical with page size (400, 300)
        // centres page 2 at (0, -600), spanning y -750 to -450.
        Vector2 direction = Vector2.one;
        if (bVerticalPage)
        {
            direction.x = 0;
        }
        else
        {
            direction.y = 0;
        }
        for (int i = 0; i < pageNum; ++i)
        {       
            Vector3 pageCenter = new Vector3(i * direction.x * PageSizeInLocalSpace.x, -i * direction.y * PageSizeInLocalSpace.y, 0);
            Vector3 pageSize = new Vector3(PageSizeInLocalSpace.x, PageSizeInLocalSpace.y, 1);

            PagesBoundsInLocalSpace[i] = new Bounds(pageCenter, pageSize);
            BoundsInLocalSpace.Encapsulate(PagesBoundsInLocalSpace[i].min);
            BoundsInLocalSpace.Encapsulate(PagesBoundsInLocalSpace[i].max);
        }

        if (PageIndicatorObj != null)
        {
            PageIndicatorObj.SetPage(CurrentPage);
        }
    }

    /// <summary>
    /// Clamps page into range, tweens the content over 0.15 s to align that page with the clip
    /// range, then refreshes the views in the window and informs the indicator and OnSwitchPage.
    /// </summary>
    public void SetCurrentPage(int page)
    {
        CurrentPage = Mathf.Clamp(page, 0, PagesBoundsInLocalSpace.Length - 1);
        Bounds bound = PagesBoundsInLocalSpace[CurrentPage];
        Vector4 range = ClipPanelOfParent.clipRange;

        // Moves the content so the page's top edge meets the clip top. Example: page 2 of height
        // 300 has its top at -450; a clip centred at y 0 with height 300 has its top at 150, so
        // the target y is 600.
        if (bVerticalPage)
        {
            float itemSize = bound.max.y;
            float containerSize = range.y + range.w * 0.5f;
            TweenPosition.Begin(this.gameObject, 0.15f, new Vector3(0, containerSize - itemSize));
        }
        else
        {
            // Aligns the page's left edge with the clip range's left edge.
            float itemSize = bound.min.x;
            float containerSize = range.x - range.z * 0.5f;

            TweenPosition.Begin(this.gameObject, 0.15f, new Vector3(containerSize - itemSize, 0, 0));
        }

        // The window runs from page - 1 (at least 0) up to but not including page +
        // PagesNumInScreen - 1, capped at the page count; page 3 with PagesNumInScreen 3 covers
        // pages 2, 3 and 4. It uses the raw argument, not the clamped CurrentPage.
        int startPageIdx = page - 1;
        if (startPageIdx < 0)
        {
            startPageIdx = 0;
        }        
        int endPageIdx = System.Math.Min(page + PagesNumInScreen - 1, PagesBoundsInLocalSpace.Length);

        // With no views yet, each page in the window gets a new view, but only when
        // OnSetPageContent is set.
        if (PagesViewsMap == null || PagesViewsMap.Count == 0)
        {
            if (OnSetPageContent != null)
            {
                for (int idx = startPageIdx; idx < endPageIdx; ++idx)
                {
                    GameObject aGO = null;
                    // Only the returned object is used; a null object skips that page.
                    OnNewPageView(idx, ref aGO);
                    if (aGO == null)
                        continue;

                    aGO.transform.parent = transform;
                    aGO.transform.localScale = UnityEngine.Vector3.one;
                    aGO.transform.localPosition = PagesBoundsInLocalSpace[idx].center;
                    PagesViewsMap[idx] = aGO;

                    OnSetPageContent(idx, ref aGO, idx == CurrentPage);
                }
            }
            else
            {
                UnityEngine.Debug.LogWarning("OnSetPageContent should be configured!");
            }
        }
        else
        {
            // Pages that already have a view are only repositioned. A page without one takes the
            // view of a page outside the window if there is one, otherwise a new view, and
            // OnSetPageContent fills it.
            for (int idx = startPageIdx; idx < endPageIdx; ++idx)
            {
                GameObject aGO = null;
                bool bRet = PagesViewsMap.TryGetValue(idx, out aGO);
                if (!bRet)
                {
                    int oldIdx = GetUnusedPageViewOf(page);
                    if (oldIdx == -1)
                    {
                        OnNewPageView(idx, ref aGO);
                        if (aGO != null)
                        {
                            aGO.transform.parent = transform;
                            aGO.transform.localScale = UnityEngine.Vector3.one;
                        }
                    }
                    else
                    {
                        aGO = PagesViewsMap[oldIdx];
                        // Re-keying the reused view keeps one view per index.
                        PagesViewsMap.Remove(oldIdx);
                    }                    

                    if (aGO != null)
                    {
                        if (OnSetPageContent != null)
                        {
                            OnSetPageContent(idx, ref aGO, idx == CurrentPage);
                        }
                        PagesViewsMap[idx] = aGO;
                    }
                }
                
                if (aGO != null)
                {
                    aGO.transform.localPosition = PagesBoundsInLocalSpace[idx].center;
                }
            }
        }        
        if (PageIndicatorObj != null)
        {
            PageIndicatorObj.SetPage(CurrentPage);
        }


		GameObject crtView = null;
		// OnSwitchPage fires only when the current page has a view in the map.
		if (OnSwitchPage != null && PagesViewsMap.TryGetValue(CurrentPage, out crtView)) {
			OnSwitchPage(CurrentPage,crtView);
		}
    }

    /// <summary>
    /// Rebuilds bounds for exactly maxPage pages, replacing the old set while keeping the existing
    /// views; if the current page is beyond the new count it moves to the last page.
    /// </summary>
    public void SetMaxPageNum(int maxPage)
    {
        PagesBoundsInLocalSpace = new Bounds[maxPage];
        BoundsInLocalSpace = new Bounds(Vector3.zero, Vector3.zero);
        Vector2 direction = Vector2.one;
        if (bVerticalPage)
        {
            direction.x = 0;
        }
        else
        {
            direction.y = 0;
        }
        for (int i = 0; i < maxPage; ++i)
        {
            Vector3 pageCenter = new Vector3(i * direction.x * PageSizeInLocalSpace.x, -i * direction.y * PageSizeInLocalSpace.y, 0);
            Vector3 pageSize = new Vector3(PageSizeInLocalSpace.x, PageSizeInLocalSpace.y, 1);

            PagesBoundsInLocalSpace[i] = new Bounds(pageCenter, pageSize);
            BoundsInLocalSpace.Encapsulate(PagesBoundsInLocalSpace[i].min);
            BoundsInLocalSpace.Encapsulate(PagesBoundsInLocalSpace[i].max);
        }

        if (PageIndicatorObj != null)
        {
            PageIndicatorObj.SetMaxPageCount(maxPage);
        }

        if (CurrentPage >= maxPage)
        {
            SetCurrentPage(maxPage - 1);
        }
    }

    /// <summary>
    /// Returns the key of a view outside page - 1 to page + PagesNumInScreen - 2, the range
    /// SetCurrentPage fills, or -1 when every view is inside it; dictionary enumeration order
    /// decides which key.
    /// </summary>
    int GetUnusedPageViewOf(int page)
    {
        if (PagesViewsMap != null)
        {
            foreach (KeyValuePair<int, GameObject> kv in PagesViewsMap)
            {
                if (kv.Key < page - 1 || kv.Key > page + PagesNumInScreen - 2)
                {
                    return kv.Key;
                }
            }
        }        

        return -1;
    }

    public int MaxPageNum()
    {
        return null == PagesBoundsInLocalSpace ? 0 : PagesBoundsInLocalSpace.Length;
    }
    /// <summary>
    /// Destroys every page view and forgets the page bounds.
    /// </summary>
    void Clear()
    {
        if (PagesViewsMap != null)
        {
            foreach (KeyValuePair<int, GameObject> kv in PagesViewsMap)
            {
                Destroy(kv.Value);
            }
            PagesViewsMap.Clear();
        }
        if (PagesBoundsInLocalSpace != null)
            PagesBoundsInLocalSpace = null;        
    }

    /// <summary>
    /// Runs on each drag move and starts the drag on the first one; movement is measured from the
    /// touch position on the drag plane.
    /// </summary>
    public void OnDragging(Vector2 delta)
    {		
		if (bFirstPressed) {
			bFirstPressed = false;
            StartDrag();
		}
		_OnDragging();
    }
    /// <summary>
    /// Re-arms StartDrag for the next press and, if a drag was running, chooses the page to settle
    /// on from the release delta.
    /// </summary>
    public void OnDraggOver(Vector2 delta)
    {
		bFirstPressed = true;
        if (bIsDragging)
        {
			_OnDragDropped(delta);
        }

        bIsDragging = false;
    }

    public void SetPageNum(int page)
    {
        // Re-initialises with the stored page size, window and delegates, which destroys and
        // rebuilds all views; the indicator gets the default count and scroll settings.
        InitPage(page, PageSizeInLocalSpace, PagesNumInScreen, OnNewPageView, OnSetPageContent, OnSwitchPage);
    }
    /// <summary>
    /// Captures what a drag needs: the content bounds in clip panel space for limiting, zeroed
    /// momentum, a disabled SpringPosition so it cannot pull against the drag, and the touched
    /// point.
    /// </summary>
    void StartDrag()
    {
        if (enabled && NGUITools.GetActive(gameObject))
        {
            bIsDragging = true;

            if (ClipPanelOfParent == null)
            {
                FindPanel();
            }

            BoundsInClipPanelSpace = CalculateRelativeBounds(ClipPanelOfParent.cachedTransform);
            mMomentum = Vector3.zero;
            SpringPosition sp = GetComponent<SpringPosition>();
            if (sp != null) sp.enabled = false;

            LastTouchPos = UICamera.lastHit.point;

            Transform trans = UICamera.currentCamera.transform;            
            // The plane faces along the panel's back direction (the camera's when there is no
            // panel) and passes through the touched point; later touches are projected onto it so
            // the content follows the finger in world space.
            DetectPlane = new Plane((ClipPanelOfParent != null ? ClipPanelOfParent.cachedTransform.rotation : trans.rotation) * Vector3.back, LastTouchPos);
        }        
    }
    void _OnDragging()
    {
        if (bIsDragging && enabled && NGUITools.GetActive(gameObject))
        {
            // BasedOnDelta lets NGUI drop the click once the touch has moved.
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

            Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
            float DistanceToPlane = 0f;
            if (DetectPlane.Raycast(ray, out DistanceToPlane))
            {
                Vector3 currTouchPos = ray.GetPoint(DistanceToPlane);
                // Movement is the change of the projected touch since the last move; scale is
                // applied along local axes.
                Vector3 delta = currTouchPos - LastTouchPos;
                if (delta.x != 0f || delta.y != 0f && scale != Vector3.one)
                {
                    delta = transform.InverseTransformDirection(delta);
                    delta.Scale(scale);
                    delta = transform.TransformDirection(delta);
                }

                // Eases momentum toward its old value plus 0.35 of this move (MomentumAmount 35
                // times 0.01), using factor 0.67.
                mMomentum = Vector3.Lerp(mMomentum, mMomentum + delta * (0.01f * MomentumAmount), 0.67f);

                LastTouchPos = currTouchPos;
                Vector3 oldLocalPos = transform.localPosition;
                transform.position += delta;
                // Shifts the cached bounds by the same local movement so they stay in step; with
                // clipping on, ConstrainTargetToBounds pulls the content back inside the clip and
                // momentum is cleared.
                BoundsInClipPanelSpace.center += (transform.localPosition - oldLocalPos);
                if (ClipPanelOfParent.clipping != UIDrawCall.Clipping.None && ClipPanelOfParent.ConstrainTargetToBounds(transform, ref BoundsInClipPanelSpace, true))
                {
                    mMomentum = Vector3.zero;
                }
                
            }
        }
    }

    void _OnDragDropped(Vector2 delta)
    {        
		// Speed is the release delta divided by the frame time; a squared speed above the fixed
		// threshold counts as a flick.
		Vector2 speedVec = delta / Time.deltaTime;
		bool bDray = speedVec.sqrMagnitude > 2440625f;

        if (bDray)
        {
            // Pages run along -y or +x, so an upward drag when vertical or a leftward drag when
            // horizontal goes to the next page; at the first or last page no call is made.
            if ((delta.y > 0 && bVerticalPage) || (delta.x < 0 && !bVerticalPage))
            {
                if (CurrentPage < PagesBoundsInLocalSpace.Length - 1)
                {
                    SetCurrentPage(CurrentPage + 1);
                }
            }
            else
            {
                if (CurrentPage > 0)
                {
                    SetCurrentPage(CurrentPage - 1);
                }
            }
        }
        else
        {
            // A slow release snaps to the nearest page.
            int idx = PosToPage();
            SetCurrentPage(idx);
        }
    }
    /// <summary>
    /// Returns an axis-aligned box in root's local space built from the two transformed corners of
    /// the whole content; with no pages it returns empty bounds at the origin.
    /// </summary>
    Bounds CalculateRelativeBounds(Transform root)
    {
        if (PagesBoundsInLocalSpace.Length == 0)
            return new Bounds(Vector3.zero, Vector3.zero);
        
        Matrix4x4 toLocal = root.worldToLocalMatrix;

        Transform t = transform;
        Vector3 vMax = t.TransformPoint(BoundsInLocalSpace.max);
        vMax = toLocal.MultiplyPoint3x4(vMax);

        Vector3 vMin = t.TransformPoint(BoundsInLocalSpace.min);
        vMin = toLocal.MultiplyPoint3x4(vMin);

        Bounds b = new Bounds(vMin, Vector3.zero);
        b.Encapsulate(vMax);
        return b;
    }
    void FindPanel ()
    {
        ClipPanelOfParent = UIPanel.Find(transform, false);
    }
    /// <summary>
    /// Chooses the page whose centre, moved into the panel's local space, is closest along the
    /// paging axis to the clip centre; without clipping it keeps the current page. Only a strictly
    /// smaller distance replaces the best, so ties keep the lower index.
    /// </summary>
    int PosToPage()
    {
        if (ClipPanelOfParent.clipping == UIDrawCall.Clipping.None)
            return CurrentPage;

        float MinDis = float.MaxValue;
        int minIdx = CurrentPage;
        Vector4 range = ClipPanelOfParent.clipRange;
        int nPageNum = PagesBoundsInLocalSpace.Length;
        float panelCenterPos = 0f;
        if (bVerticalPage)
        {            
            panelCenterPos = range.y;
        }
        else
        {
            panelCenterPos = range.x;
        }
        
        for (int idx = 0; idx < nPageNum; ++idx)
        {
            Bounds b = PagesBoundsInLocalSpace[idx];
            Vector3 worldSpaceV = transform.TransformPoint(b.center);
            Vector3 posInParentSpace = ClipPanelOfParent.transform.worldToLocalMatrix.MultiplyPoint3x4(worldSpaceV);
            float distance = System.Math.Abs(panelCenterPos - (bVerticalPage ? posInParentSpace.y : posInParentSpace.x));
            if (distance < MinDis)
            {
                MinDis = distance;
                minIdx = idx;
            }
        }
        return minIdx;
    }

    /// <summary>
    /// Maps src from localToWorld's local space into this object's local space through its centre
    /// and corners; SetMinMax then resets the centre from the corners.
    /// </summary>
    void BoundsToMyLocalSpace01(ref Bounds result, Bounds src, Transform localToWorld)
    {
        Vector3 center = localToWorld.TransformPoint(src.center);
        Vector3 maxV = localToWorld.TransformPoint(src.max);
        Vector3 minV = localToWorld.TransformPoint(src.min);
        Matrix4x4 world2Local = this.transform.worldToLocalMatrix;

        center = world2Local.MultiplyPoint3x4(center);
        maxV = world2Local.MultiplyPoint3x4(maxV);
        minV = world2Local.MultiplyPoint3x4(minV);
        result.center = center;
        result.SetMinMax(minV, maxV);
    }
    /// <summary>
    /// NewPageViewDelegate supplies a view through obj, SetPageContentDelegate fills it and learns
    /// whether it is the current page, and SwitchPageDelegate receives the current page's view.
    /// </summary>
    public delegate bool NewPageViewDelegate(int pageIdx, ref GameObject obj);
    public delegate void SetPageContentDelegate(int pageIdx, ref GameObject obj, bool isCurrentPage );
	public delegate void SwitchPageDelegate(int pageIdx , GameObject pageView);
}
