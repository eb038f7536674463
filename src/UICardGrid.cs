/*
 * Lays out the child cards of a draggable NGUI panel in a horizontal row. The card at the left of
 * the view is enlarged, and it shrinks to normal size as the next card grows, the two trading size
 * across one cellWidth of scrolling. FixedUpdate redoes the layout while the panel is pressed.
 * After release it eases the panel toward the focused card and raises snapHandler once the panel
 * stops moving. A full reposition runs in LateUpdate whenever repositionNow is set.
 */
using UnityEngine;
using System;

public class UICardGrid : UICardGridBase 
{

    public float maxScale = 2.0f;

    public event EventHandler<SimpleEventArgs> focusingHandler;
    public event EventHandler<SimpleEventArgs> snapHandler;

    float slope;
    float defaultZ         = -1.0f;

    int   mFocusingIndex   = 0;
    bool  bIndenting       = false;
    float mLastPosX;

    int leftIndex;

    void OnEnable()
    {
        repositionNow = true;
    }

    // Use this for initialization
    void Start () 
    {
        // slope is the scale change per unit of scroll, so over one cellWidth a card goes from
        // maxScale to 1; with maxScale 2 and cellWidth 95 it is about 0.0105. cellWidth must be
        // nonzero.
        slope = (maxScale - 1) / cellWidth;
    }

    void FixedUpdate()
    {
        if (dragPanel.isPressDown)
        {
            // bIndenting records that a drag happened, so the snap event fires only after a
            // release and not while the grid is idle.
            bIndenting = true;
            ItemsAutoLayout();
        }
        else
        {
            float offset = GetFocusOffset(mFocusingIndex);
            if (Mathf.Abs(offset) > 1)
            {
                // Moving by 10% of the remaining distance each step eases the panel in, and the
                // easing stops once the panel is within 1 unit of the card.
                dragPanel.MoveRelative(new Vector3(-offset * 0.1f, 0, 0));
                ItemsAutoLayout();
            }

            if (bIndenting)
            {
                // The panel x being unchanged since the previous step (within 0.001) means the
                // easing and any momentum have finished, so snapHandler is raised once, with null
                // args.
                if (Mathf.Abs(this.dragPanel.transform.localPosition.x - mLastPosX) < 0.001f)
                {
                    bIndenting = false;
                    if (snapHandler != null)
                        snapHandler(this, null);
                }
            }
        }

        mLastPosX = this.dragPanel.transform.localPosition.x;
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            // _repositionAllX uses the leftIndex from the previous layout and deactivates every
            // card; ItemsAutoLayout then reactivates and scales the cards near the view.
            _repositionAllX();
            ItemsAutoLayout();

            repositionNow = false;
        }
    }

    float GetFocusOffset(int idx)
    {
        float posx = dragPanel.transform.localPosition.x - initPosition.x;

        // -1 picks the first card if the panel sits right of its start, otherwise the last card.
        if (idx == -1)
            idx = posx > 0 ? 0 : goList.Count - 1;

        // The result is zero when the panel has moved left by exactly idx cells from initPosition,
        // which puts card idx in the enlarged slot.
        return idx * cellWidth + posx;
    }

    void ItemsAutoLayout()
    {
        float posx = initPosition.x - dragPanel.transform.localPosition.x;
        float offset = Mathf.Abs(posx % cellWidth);

        // leftIndex is the card in the enlarged slot, and offset is how far scrolling has moved
        // past that slot's start.
        leftIndex = (int)(posx / cellWidth);

        // Truncation rounds toward zero, so at or left of the start the index is stepped down and
        // the remainder made positive. With cellWidth 95, posx -30 gives leftIndex -1 and offset
        // 65, and posx 0 gives offset 95, so card 0 is drawn at full maxScale.
        if (posx < Single.Epsilon)
        {
            leftIndex = (int)(posx / cellWidth) - 1;
            offset = posx % cellWidth + cellWidth;
        }

        // Only cards within six slots of leftIndex stay active.
        int leftSaved = Mathf.Max(leftIndex - 6, 0);
        int rightSaved = Mathf.Min(leftIndex + 6, goList.Count);
        for (int idx = 0; idx < goList.Count; idx++)
        {
            Transform t = goList[idx].transform;

            if (idx < leftSaved || idx > rightSaved)
            {
                t.gameObject.SetActive(false);
                continue;
            }

            t.gameObject.SetActive(true);

            float originX = paddingPixar;
            // Cards after leftIndex are pushed right by (maxScale - 1) cells to leave room for the
            // enlarged slot.
            originX += idx <= leftIndex ? idx * cellWidth : ((idx - 1) + maxScale) * cellWidth;
            if (leftIndex == idx)
                ZoomLeftItem(t, offset, originX);

            else if (leftIndex + 1 == idx)
                ZoomRightItem(t, offset, originX);

            else
            {
                t.localPosition = new Vector3(originX, 0, defaultZ);
                t.localScale    = new Vector3(1, 1, 1);
            }

            CheckFocusingEvent(t.gameObject, idx);
        }
    }

    void ZoomLeftItem(Transform t, float offset, float originX)
    {
        // Scale falls linearly from maxScale at offset 0 to 1 at offset cellWidth; with maxScale
        // 2, offset 47.5 and cellWidth 95 it is 1.5.
        float scale = maxScale - slope * offset;
        float posx  = originX + 0.5f * (scale - 1) * cellWidth;
        t.localScale     = new Vector3(scale, scale, 1);
        t.localPosition  = new Vector3(posx, 0, defaultZ);
    }

    void ZoomRightItem(Transform t, float offset, float originX)
    {
        // This mirrors ZoomLeftItem: offset 0 gives scale 1 and offset cellWidth gives maxScale,
        // and the position shift goes left instead of right.
        float scale = 1 + slope * offset;
        float posx = originX - 0.5f * (scale - 1) * cellWidth;
        t.localScale = new Vector3(scale, scale, 1);
        t.localPosition = new Vector3(posx, 0, defaultZ);
    }

    void _repositionAllX()
    {
        float posx = 0;
        if (paddingAhead != null)
        {
            paddingAhead.transform.localPosition = new Vector3(0, 0, defaultZ);
            posx += paddingPixar;
        }

        for (int idx = 0; idx < goList.Count; idx++)
        {
            goList[idx].transform.localPosition = new Vector3(posx, 0, defaultZ);
            goList[idx].transform.localScale    = new Vector3(1, 1, 1);
            // This leaves an extra (maxScale - 1) cells after the card in the enlarged slot.
            posx += (idx == leftIndex) ? cellWidth * maxScale : cellWidth;
            goList[idx].SetActive(false);
        }

        if (paddingTail != null)
        {
            posx += paddingPixar;
            paddingTail.transform.localPosition = new Vector3(posx, 0, defaultZ);
        }
    }

    public void FocusOnIndex(int index)
    {
        if (index < 0 || index >= goList.Count)
            return;

        // This is the same distance GetFocusOffset would return, but here the panel jumps there at
        // once instead of easing.
        float offset = index * cellWidth + (dragPanel.transform.localPosition.x - initPosition.x);
        dragPanel.MoveRelative(new Vector3(-offset, 0, 0));

        repositionNow = true;
    }

    void CheckFocusingEvent(GameObject go, int idx)
    {
        // A card counts as focused once its scale passes the midpoint between 1 and maxScale (1.5
        // for maxScale 2), and the event fires only when the focused index changes.
        bool isFocusCard = go.transform.localScale.x > (1 + maxScale)/2;
        if (isFocusCard && mFocusingIndex != idx)
        {
            mFocusingIndex = idx;
            if(focusingHandler != null)
                focusingHandler(this, new SimpleEventArgs(go));
        }
    }
}
