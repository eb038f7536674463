/*
 * Drives an auto-advancing, swipeable carousel of GSliderPage objects with a row of page dots and
 * a title label. Init must run first: it reads the slide width from the panel clip range and shows
 * only the start page. Update then advances the carousel every changeTime seconds. Dot clicks,
 * drags and releases route through GetIndex and Slide, which ask each page to tween itself. The
 * dots, the current-dot marker and the title are rebuilt in ShowDot, which runs once the tween
 * time has passed and clears isSliding.
 */
using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;

public class GSlideView : MonoBehaviour
{
    public GSliderPage[] slidePages;

    public UITable dotContainer;

    public PDotItem dot4Clone;

    public Transform dotCurrent;

    public UILabel l_title;

    public UIPanel panel;

    public float tweenTime = 0.25f;

    public float changeTime = 15f;

    public int startIndex = 1;

    public int forceNextPageDragDistance = 30;

    protected List<PDotItem> dots = new List<PDotItem>();

    protected float slideWitdh;

    float curTime;

    int curIndex;

    public bool enableDrag {
        get; 
        set;
    }

    public bool isDraging
    {
        get;
        protected set;
    }

    bool _tweenPaused;

    public bool tweenPaused {
        get {
            return _tweenPaused;
        }
        set {
            _tweenPaused = value;
            if (value) {
                ResetTweenTime();
            }
        }
    }

    protected void ResetTweenTime() {
        curTime = 0;
    }

    void Awake() {
        enableDrag = true;
    }
    void Start()
    {
       
    }

    bool isSliding = false;
    bool bInited = false;

    public void Init() {

        if (bInited) {
            return;
        }

        Vector4 rect = panel.clipRange;

        // The clip range's z component is the panel width, so one full page shift is this many
        // units; every slide offset below is a multiple of it.
        slideWitdh = rect.z;

        curIndex = startIndex;

        GSliderPage sp = null;

        for (int i = 0; i < slidePages.Length; i++) {
            sp = slidePages[i];
            sp.gameObject.SetActive(i == curIndex);
        }

        // The template dot is also the first live dot, so ShowDot clones from it and only adds
        // copies for the remaining pages.
        dot4Clone.dotClickAction = OnPageClick;
        dots.Add(dot4Clone);

        bInited = true;

        // ShowDot is deferred one frame instead of being called here, so the dot table and title
        // are built on the next frame.
        Coroutines.NextFrame(ShowDot);
    }

    void Update()
    {
        // Auto-advance stops while paused or while a finger is down. Subtracting changeTime keeps
        // the overshoot: with changeTime 15 and curTime 15.02, the next slide comes 14.98 s later.
        if (!tweenPaused && !isDraging) {
            curTime += Time.deltaTime;
            if (curTime >= changeTime) {
                curTime -= changeTime;
                Slide();
            }
        }
    }

    void CalcIndex(bool next) {
        curIndex = GetIndex(next);
    }

    public void Slide(bool next = true) {
        int idx1 = curIndex;
        CalcIndex(next);
        int idx2 = curIndex;
        Slide(idx1, idx2, next);
    }

    public void UpdateDot() {
        ShowDot();
    }

    /// <summary>
    /// The old page leaves in the direction of travel while the new one enters from the opposite
    /// side. With toRight and width 600, sp1 tweens 0→-600 and sp2 600→0. curIndex changes at once,
    /// but the dots and title wait for ShowDot after tweenTime.
    /// </summary>
    protected void Slide(int idx1, int idx2, bool toRight= true) {
        GSliderPage sp1 = slidePages[idx1];
        GSliderPage sp2 = slidePages[idx2];

        if (sp1 == sp2 || sp2 == null) {
            return ;
        }
        isSliding = true;
        if (toRight) {
            sp1.SlideTo(0, -slideWitdh, tweenTime);
            sp2.SlideTo(slideWitdh, 0, tweenTime);
        } else {
            sp1.SlideTo(0, slideWitdh, tweenTime);
            sp2.SlideTo(-slideWitdh, 0, tweenTime);
        }
        curIndex = idx2;

        Invoke("ShowDot", tweenTime);
    }

    /// <summary>
    /// Steps from curIndex in the given direction with wraparound, skipping pages whose inSlide is
    /// false, for at most Length steps. With 4 pages, curIndex 3 and next, idx wraps to 0; if page
    /// 0 is out, it goes on to 1. If no other page is in the slide, the loop ends back on curIndex.
    /// </summary>
    protected int GetIndex(bool next) {
        GSliderPage sp = null;

        int idx = curIndex;
        int l = 0;
        int total = slidePages.Length;
        while (l++ < total) {
            if (next) {
                idx++;
            } else {
                idx--;
            }
            if (idx < 0) {
                idx = total - 1;
            }
            if (idx >= total) {
                idx = 0;
            }
            sp = slidePages[idx];
            if (sp.inSlide) {
                break;
            }
        }
        return idx;
    }

    /// <summary>
    /// n counts the in-slide pages before curIndex, which is the current page's position among the
    /// dots. With pages [in, out, in] and curIndex 2, total is 2 and n is 1. The dot list grows by
    /// cloning or shrinks from the end to match total, and each dot is renumbered so clicks report
    /// its position.
    /// </summary>
    protected void ShowDot() {
        int total = 0;
        int n = 0;
        GSliderPage sp;
        for (int i = 0; i < slidePages.Length; i++) {
            sp = slidePages[i];
            if (sp.inSlide) {
                total++;
                if (i < curIndex) {
                    n++;
                }
            }
        }
        PDotItem dot;
        while (dots.Count < total) {
            dot = GameObject.Instantiate(dot4Clone) as PDotItem;
            dot.transform.parent = dotContainer.transform;
            dot.transform.localScale = dot4Clone.transform.localScale;
            dots.Add(dot);
        }

        while (dots.Count > total) {
            int last = dots.Count - 1;
            dot = dots[last];
            GameObject.Destroy(dot.gameObject);
            dots.RemoveAt(last);
        }

        for (int i = 0; i < dots.Count; i++) {
            dot = dots[i];
            dot.pageIdx = i;
            dot.dotClickAction = OnPageClick;
        }


        sp = slidePages[curIndex];
        l_title.text = DataStr.getString( sp.titleKey);

        dotContainer.Reposition();
        // Reposition runs before this line so the marker is copied from the dot's final laid-out
        // position.
        dotCurrent.localPosition = dots[n].transform.localPosition;

        isSliding = false;
    }

    /// <summary>
    /// Converts a dot position into a slidePages index by counting only in-slide pages. With pages
    /// [in, out, in] and n 1, page 0 uses up n, page 1 is skipped and 2 is returned. If n is past
    /// the last in-slide page, Length is returned.
    /// </summary>
    protected int PageIndexToGoIndex(int n) {
        GSliderPage sp;

        int ret = 0;

        for (ret = 0; ret < slidePages.Length; ret++) {
            sp = slidePages[ret];
            if (!sp.inSlide) {
                continue;
            }
            if (n == 0) {
                break;
            }
            n--;
        }

        return ret;
    }

    /// <summary>
    /// Returns how many in-slide pages lie at or before index n, inclusive. With [in, out, in] and
    /// n 2, the result is 2.
    /// </summary>
    protected int GoIndexToPageIndex(int n) {
        GSliderPage sp;
        int ret = 0;
        int i = 0;

        for (i = 0; i <= n; i++) {
            sp = slidePages[i];
            if (sp.inSlide) {
                ret++;
            }
        }
        return ret;
    }

    protected void OnPageClick(int activeIndex) {
        Debug.Log("OnPageClick:" + activeIndex);
        activeIndex = PageIndexToGoIndex(activeIndex);
        // A click is ignored while a tween is still running, because isSliding stays set until
        // ShowDot. A click-driven slide always animates toward the left, whatever the target's
        // position.
        if (activeIndex == curIndex || isSliding) {
            return;
        }
        ResetTweenTime();
        Slide(curIndex, activeIndex, true);
    }

    void K_OnDrag(Vector2 v2) {
        OnDrag(v2);
    }

    /// <summary>
    /// dragOffset accumulates the horizontal movement for the whole press. forceNext only looks at
    /// this event's delta, so a single fast move above the threshold counts as a flick.
    /// </summary>
    void OnDrag(Vector2 v2) {
        if (!enableDrag) {
            return;
        }
        dragOffset += v2.x;
        forceNext = Mathf.Abs(v2.x) > forceNextPageDragDistance;
        UpdateCurrentDrag();
    }

    bool forceNext = false;

    void K_OnPress(bool isDown) {
        OnPress(isDown);
    }

    void OnPress(bool isDown) {
        if (!enableDrag) {
            return;
        }
        // isDraging also stops the auto-advance in Update until release.
        isDraging = isDown;
        ResetTweenTime();
        if (isDown) {
            dragOffset = 0;
            StartDrag();
        }
        else {
            EndDrag();
            dragOffset = 0;
        }
    }
    float dragOffset = 0;

    void StartDrag() {
       
    }

    /// <summary>
    /// A negative offset (dragging left) targets the next page. tTime is the share of tweenTime
    /// already covered by hand: width 600, offset -150 and tweenTime 0.25 give 0.0625.
    /// </summary>
    void EndDrag() {
        if (!enableDrag) {
            return;
        }
        GSliderPage sp1, sp2;
        Vector2 pos = Vector2.zero;
        int idx = curIndex;
        sp1 = slidePages[idx];
        idx = GetIndex(dragOffset < 0);

        sp2 = slidePages[idx];

        float tTime = tweenTime * (Mathf.Abs(dragOffset) / slideWitdh);
        Debug.Log("forceNext:" + forceNext + " offset:" + dragOffset);

        // Without a flick, under half a width snaps back: sp1 returns to 0 and sp2 goes back
        // off-screen to +width when dragging left or -width when dragging right.
        if (!forceNext && Mathf.Abs(dragOffset) < slideWitdh / 2) {
            pos.x = sp1.transform.localPosition.x;
            sp1.SlideTo(pos.x, 0, tTime);

            pos.x = 0;
            if (dragOffset < 0) {
                pos.x += slideWitdh;
            } else {
                pos.x -= slideWitdh;
            }
            sp2.SlideTo(sp2.transform.localPosition.x, pos.x, tTime);
        }
        else {
            // Completing the slide uses the remaining share of tweenTime. With offset -400 and
            // width 600, that is 0.25 - 0.1667 ≈ 0.083 s. curIndex moves only in this branch.
            tTime = tweenTime - tTime;
            sp2.SlideTo(sp2.transform.localPosition.x, 0, tTime);
            if (dragOffset < 0) {
                pos.x = -slideWitdh;
            } else {
                pos.x = slideWitdh;
            }
            CalcIndex(dragOffset < 0);
            sp1.SlideTo(sp1.transform.localPosition.x, pos.x, tTime);
        }
        forceNext = false;
        Invoke("ShowDot", tTime);
    }

    /// <summary>
    /// Keeps the neighbour page exactly one width beside the dragged page. Width 600 and offset
    /// -100 put sp1 at -100 and sp2 at 500. With a single in-slide page, GetIndex returns the
    /// current page and nothing moves.
    /// </summary>
    void UpdateCurrentDrag() {
        Vector2 pos = Vector2.zero;
        pos.x = dragOffset;
        GSliderPage sp1, sp2;
        int idx = curIndex;
        sp1 = slidePages[idx];
        idx = GetIndex(dragOffset < 0);
        sp2 = slidePages[idx];
        if (sp1 == sp2) {
            return;
        }
        sp2.gameObject.SetActive(true);
        sp1.transform.localPosition = pos;
        if (dragOffset < 0) {
            pos.x += slideWitdh;
        }
        else {
            pos.x -= slideWitdh;
        }

        sp2.transform.localPosition = pos;
     }
}
