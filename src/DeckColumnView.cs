/*
 * Draws a draggable column of four item views and moves it by touch. Awake creates the items from
 * the prefab, and Reposition lays them out along one axis with fixed spacing. There are two drag
 * paths. OnDrag adds an offset to the position saved when the drag began. OnDraging raycasts each
 * touch onto a plane fixed at the first hit point. Both paths lift the column to z -100 while it
 * is dragged. OnDrop, which OnDisable also calls during a drag, sets z back to -1 and raises
 * dropHandler. Item clicks and double-clicks are raised again with the item view as data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeckColumnView : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical,
    }

    public DeckColumnItemView deckItemPrefab;
    public float spacing = 135f;
    public Direction direction;

    List<DeckColumnItemView> mList = new List<DeckColumnItemView>();

    bool bDragging;
    Vector3 mInitPos;
    Vector3 mLastPos;
    Plane mPlane;

    [NonSerialized]
    public int currentPosition = -1;
    [NonSerialized]
    public int mIndex = 0;

    public Vector2 mLastDelat = new Vector2(0, 0);

    public bool isDragable = true;

    public event EventHandler<SimpleEventArgs> dragHandler;
    public event EventHandler<SimpleEventArgs> dropHandler;
    public event EventHandler<SimpleEventArgs> clickHandler;
    public event EventHandler<SimpleEventArgs> dbClickHandler;

	void Awake()
	{        
        // There are always exactly four items, and GetItems returns this same list rather than a
        // copy.
        for (int i = 0; i < 4; i++)
        {
            DeckColumnItemView itemView = Instantiate(deckItemPrefab) as DeckColumnItemView;
            itemView.transform.parent = transform;
            itemView.transform.localPosition = new Vector3(0, 0, 0);
            itemView.transform.localScale = new Vector3(1, 1, 1);
            mList.Add(itemView);
        }
	}

	void Start () 
    {
        
	}

    void OnDisable()
    {
        if (bDragging)
            OnDrop();
    }

    public void SetAlpha(bool bTransparent)
    {
        foreach (DeckColumnItemView itemView in mList)
        {
            itemView.SetAlpha(bTransparent);
        }
    }

    public List<DeckColumnItemView> GetItems()
    {
        return mList;
    }

    public void Reposition()
    {
        for (int i = 0, imax = mList.Count; i < imax; ++i)
        {
            float x = 0;
            float y = 0;
            float z = -1f;

            if (direction == Direction.Horizontal)
            {
                // For example, with spacing 135 the third item (i = 2) goes to x 270 in a
                // horizontal column or y -270 in a vertical one, and every item sits at z -1.
                x = i * spacing;
            }
            else {
                y = -i * spacing;
            }
            mList[i].transform.localPosition = new Vector3(x, y, z);
        }
    }

    public void OnLongPress(bool pressed)
    {
        if (!isDragable)
            return;

        // Only x and y grow on a long press; z stays 1.
        float tempScale = pressed ? 1.1f : 1f;
        transform.localScale = new Vector3(tempScale, tempScale, 1f);
    }

    public void OnDrag(Vector2 delta, Vector3 offset)
    {
        // The start position is captured once per drag, and because OnDrop clears bDragging the
        // next drag captures it again. Unlike the other handlers, this one does not check
        // isDragable.
        if (!bDragging)
        {
            bDragging = true;
            mInitPos = transform.localPosition;
        }

        // A horizontal column drops the x offset and so moves only vertically, while a vertical
        // column moves only horizontally.
        if (direction == Direction.Horizontal)
            offset.x = 0;
        else
            offset.y = 0;

        offset.z = -100.0f;

        transform.localPosition = mInitPos + offset;

        mLastDelat = delta;

        if (dragHandler != null)
            dragHandler(this, null);
    }

    public void OnDraging(Vector2 delta)
    {
        if (!isDragable)
            return;

        // On the first call of a drag, the plane is built through the last UI hit point, facing
        // back along the panel's rotation or the camera's if there is no UIPanel. Each later touch
        // is measured against the previous hit point.
        if (!bDragging)
        {
            bDragging = true;
            mLastPos = UICamera.lastHit.point;
            Transform myTrans = UICamera.currentCamera.transform;

            UIPanel panel = GetComponent<UIPanel>();
            mPlane = new Plane((panel != null ? panel.cachedTransform.rotation : myTrans.rotation) * Vector3.back, mLastPos);
        }

        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
        float dist = 0f;

        if (mPlane.Raycast(ray, out dist))
        {
            Vector3 currentPos = ray.GetPoint(dist);
            Vector3 offset = currentPos - mLastPos;
            mLastPos = currentPos;

            // Only the local y component of the movement is kept, whatever the direction setting
            // is. A move with no x or y change is applied as it is.
            if (offset.x != 0f || offset.y != 0f)
            {
                offset = transform.InverseTransformDirection(offset);
                offset.Scale(new Vector3(0f, 1f, 0f));
                offset = transform.TransformDirection(offset);
            }

            transform.position += offset;
            Vector3 v = transform.localPosition;
            // The z value is forced to -100 during the drag; OnDrop sets it back to -1.
            v.z = -100f;
            transform.localPosition = v;
            mLastDelat = delta;

            if (dragHandler != null)
                dragHandler(this, null);
        }
    }

    public void OnDrop()
    {
        bDragging = false;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1);

        if (dropHandler != null)
            dropHandler(this, null);
    }

    public void OnOneClick(DeckColumnItemView view)
    {
        if (clickHandler != null)
            clickHandler(this, new SimpleEventArgs(view));
    }

    public void OnDbClick(DeckColumnItemView view)
    {
        if (dbClickHandler != null)
            dbClickHandler(this, new SimpleEventArgs(view));
    }
}
