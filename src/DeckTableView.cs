/*
 * Lays out three deck columns side by side or stacked, and lets the player reorder them by
 * dragging. Column clicks are raised again as this table's click and double click events. Dragging
 * a column over a neighbor swaps their positions and their places in mColumns. Dropping snaps the
 * column into its slot and raises switchHandler. GetSlots returns the column items flattened in
 * current column order, and callers read the new card order from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DeckTableView : MonoBehaviour 
{
    public DeckColumnView columnPrefab;
    /// <summary>
    /// The table lays its columns out along this direction, and each column lays out its items
    /// along the other axis.
    /// </summary>
    public Direction direction = Direction.Horizontal;

    /// <summary>
    /// Distance between column slots; a swap triggers within a quarter of it.
    /// </summary>
    public float spacing = 175f;

    List<DeckColumnView> mColumns = new List<DeckColumnView>();
    List<DeckColumnItemView> mSlots = new List<DeckColumnItemView>();

    public enum Direction
    {
        Horizontal,
        Vertical,
    }

    public class DeckClickEvent : EventArgs
    {
        public DeckItemVO vo;
    }

    public event EventHandler<SimpleEventArgs> clickHandler;
    public event EventHandler<SimpleEventArgs> doubleClickHandler;
    public event EventHandler<EventArgs> switchHandler;

    void Awake()
    {
        InitColumns();
        BindEventHandlers();
    }

    void Start()
    {
        for (int i = 0; i < mColumns.Count; i++)
        {
            mColumns[i].Reposition();
        }
    }

    public void SetUnlock(int max)
    {
        for (int i = 0, imax = mColumns.Count; i < imax; i++)
        {
            DeckColumnView column = mColumns[i];
            // Columns at index max and below can be dragged, and later ones are faded. With max 0,
            // only the first column can move.
            column.isDragable = i <= max;
            column.SetAlpha(i > max);
        }
    }

    public List<DeckColumnItemView> GetSlots()
    {
        // Rebuilt on each call so indices follow any swaps made since.
        RebuildSlots();    
        return mSlots;
    }

    void InitColumns()
    {
        DeckColumnView.Direction vDirection = DeckColumnView.Direction.Horizontal;
        // A horizontal table gets vertical columns, and a vertical table gets horizontal ones.
        if (direction == Direction.Horizontal)
        {
            vDirection = DeckColumnView.Direction.Vertical;
        }

        for (int i = 0; i < 3; i++)
        {
            DeckColumnView column = Instantiate(columnPrefab) as DeckColumnView;
            mColumns.Add(column);

            column.direction = vDirection;
            column.currentPosition = i;
            column.transform.parent = transform;
            column.transform.localScale = new Vector3(1, 1, 1);

            SetPosition(column.transform, i, 0.01f);

            column.dragHandler += OnColumnDrag;
            column.dropHandler += OnColumnDrop;
            column.clickHandler += OnColumnClick;
            column.dbClickHandler += OnColumnDoubleClick;

            // mIndex and currentPosition both follow the column's slot and are swapped together on
            // drag.
            column.mIndex = i;
        }
    }

    void RebuildSlots()
    {
        mSlots.Clear();

        foreach (DeckColumnView column in mColumns)
        {
            foreach (DeckColumnItemView item in column.GetItems())
            {
                mSlots.Add(item);
            }
        }
    }

    void BindEventHandlers()
    {
        RebuildSlots();
    }

    void OnColumnClick(object sender, SimpleEventArgs args)
    {
        if (clickHandler != null)
        {
            clickHandler(sender, args);
        }
    }

    void OnColumnDoubleClick(object sender, SimpleEventArgs args)
    {
        if (doubleClickHandler != null)
        {
            doubleClickHandler(sender, args);
        }
    }

    void OnColumnDrag(object sender, SimpleEventArgs args)
    {
        DeckColumnView column = sender as DeckColumnView;
        if (!column.isDragable)
        {
            return;
        }

        int index = column.currentPosition;
        // The last drag delta picks the neighbor: leftwards (x < 0) or upwards (y > 0) means the
        // lower index, otherwise the higher one. Upwards means lower because y decreases as the
        // index grows.
        int newIndex = index + 1;

        if (direction == Direction.Horizontal)
        {
            if (column.mLastDelat.x < 0f)
            {
                newIndex = index - 1;
            }
        }
        else
        {
            if (column.mLastDelat.y > 0f)
            {
                newIndex = index - 1;
            }
        }

        // No swap past either end.
        if (newIndex < 0 || newIndex >= mColumns.Count) return;

        DeckColumnView targetColumn = mColumns[newIndex];
        if (!targetColumn.isDragable)
        {
            return;
        }

        // Swap only once the dragged column is within spacing/4 of the neighbor on the table's
        // axis; with spacing 175 that is 43.75 units.
        if (Mathf.Abs(targetColumn.transform.localPosition.x - column.transform.localPosition.x) <= spacing / 4 && direction == Direction.Horizontal
            || Mathf.Abs(targetColumn.transform.localPosition.y - column.transform.localPosition.y) <= spacing / 4 && direction == Direction.Vertical)
        {
            // Only the neighbor moves now, into the dragged column's old slot over 0.1 seconds;
            // the dragged column is placed on drop.
            SetPosition(targetColumn.transform, index, 0.1f);

            targetColumn.currentPosition = index;
            column.currentPosition = newIndex;

            mColumns[index] = targetColumn;
            mColumns[newIndex] = column;

            targetColumn.mIndex = index;
            column.mIndex = newIndex;

        }
    }

    void OnColumnDrop(object sender, EventArgs args)
    {
        DeckColumnView column = sender as DeckColumnView;
        int index = column.currentPosition;
        // Snaps the column into the slot it ended up in before listeners read the new order.
        SetPosition(column.transform, index, 0.01f);

        if (switchHandler != null)
        {
            switchHandler(this, new EventArgs());
        }
    }

    void SetPosition(Transform trans, int index, float seconds)
    {
        float x = 0f;
        float y = 0f;
        float z = 0f;

        if (direction == Direction.Horizontal)
        {
            // Index 2 with spacing 175 gives x 350 horizontally, or y -350 vertically.
            x = index * spacing;
        }
        else
        {
            y = -index * spacing;
        }

        // Durations under 0.1 also set the position at once, so the column is in place before the
        // tween runs.
        if (seconds < 0.1f)
        {
            trans.localPosition = new Vector3(x, y, z);
        }

        TweenPosition.Begin(trans.gameObject, seconds, new Vector3(x, y, z));
    }
}
