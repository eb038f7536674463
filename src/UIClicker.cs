/*
 * Turns press and drag messages on a UI collider into single-click, double-click, long-press and
 * drag events, timing them by counting frames. OnPress opens a detection window, OnDrag adds up
 * the drag offset, and Update decides which gesture happened once the touch is released or held
 * long enough. Each gesture calls a virtual method that raises the matching event unless a
 * subclass overrides it. IsIntersects lets callers test the dragged control against another bounds
 * in screen space.
 */
using System;
using UnityEngine;

public class UIClicker : MonoBehaviour
{
    // 范围阈值
    private int vergeXY = 20;

    private bool isDetecting;
    /// <summary>
    /// Frames counted since the detection window opened; compared against click and long-press
    /// thresholds.
    /// </summary>
    private int nDectecting;
    // 点击
    private int clickTimeoutMs = 400;

    /// <summary>
    /// Total drag distance since the press; reset on each fresh press.
    /// </summary>
    protected Vector2 mOffset;
    // 记录拖拽数值
    protected Vector2 mLastDelta;

    public bool bSingleClick = true;
    // 单击
    public bool bDoubleClick = true;
    // 双击


    // 长按开始
    private int longPressTime = 500;
    private bool isTouchOver = true;

    // 记录触碰按下次数
    private int nPress;

    // 记录touch状态（press, panend）
    private bool isLongPressed;
    private bool isDragging;
    protected Vector2 mDraggingMomentumInSecond;

    public UIClicker()
    {
    }

    private void Update()
    {
        if (!isDetecting)
        {
            return;
        }
        nDectecting++;

        if (isTouchOver)
        {
            // 拖拽和长按没有结束标志，所以补充两个条件拖拽超出范围，长按按着未松开
            isDetecting = false;
            // Drag wins over long press, long press over double click, and double click over
            // single click.
            if (isDragging)
            {
                OnDragOver();
            }
            else if (isLongPressed)
            {
                OnLongPressOver();
            }
            else if (nPress > 1)
            {
                OnDbClick();
            }
            else if (isClickTimeout())
            {
                OnSingleClick();
            }
            else
            {
                // Still inside the click window, so keep waiting for a second press that would
                // make a double click.
                isDetecting = true;
            }
        }
        else
        {
            // Long press is only checked for a single, still press.
            if (!isDragging && nPress <= 1 && !isLongPressed)
            {
                if (this.CheckLongPress())
                {
                    isLongPressed = true;
                    OnLongPressed();
                }

            }
        }
    }

    protected void CalcDraggingMomentum(Vector2 draggingDistance)
    {
        // Per-second speed from the latest delta; a 10-pixel move over a 0.02-second frame gives
        // 500.
        mDraggingMomentumInSecond = draggingDistance / Time.deltaTime;
    }

    public bool IsFastDraggingMomentum()
    {
        Vector2 momentum = GetDraggingMomentum();
        float mag = momentum.sqrMagnitude;

        // Compares the squared magnitude with a fixed limit, which avoids a square root.
        return mag > 2440625f;
    }

    public Vector2 GetDraggingMomentum()
    {
        return mDraggingMomentumInSecond;
    }

    private void OnPress(bool isPressed)
    {
        // A press while detection is still running adds to nPress instead of starting over, which
        // is how a double click is counted.
        isTouchOver = !isPressed;

        if (isPressed)
        {
            if (isDetecting)
            {
                nPress++;
            }
            else
            {
                nPress = 1;

                mOffset.x = 0f;
                mOffset.y = 0f;

                mLastDelta.x = 0f;
                mLastDelta.y = 0f;

                nDectecting = 0;
                isDetecting = true;

                isLongPressed = false;
                isDragging = false;
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        mOffset += delta;
        mLastDelta = delta;

        CalcDraggingMomentum(delta);
        if (CheckDrag())
        {
            OnDragging();
            if (isLongPressed)
            {
                OnLongPressOver();
                isLongPressed = false;
            }
        }
    }

    // 是否为拖拽
    private bool CheckDrag()
    {
        if (!isDragging)
        {
            // Once past vergeXY on either axis the drag stays on until the next fresh press; for
            // example, moves of 8 pixels pass it on the third move (24 > 20).
            isDragging = (Mathf.Abs(mOffset.x) > vergeXY || Mathf.Abs(mOffset.y) > vergeXY);
        }
        return isDragging;
    }

    // 超时判定
    private bool isClickTimeout()
    {
        // Turns the millisecond limit into a frame count; at 60 fps the integer interval is 16 ms,
        // so 400 / 16 = 25 frames.
        int intervalInMs = 1000 / FPSDisplay.currentFps;
        int detectingCount = clickTimeoutMs / intervalInMs;
        return (nDectecting > detectingCount);
    }

    // 长按判定
    private bool CheckLongPress()
    {
        // At 60 fps, 500 / 16 gives 31 frames before a long press.
        int intervalInMs = 1000 / FPSDisplay.currentFps;
        int detectingCount = longPressTime / intervalInMs;
        return (nDectecting > detectingCount);
    }

    //以下为可被用户重写的函数 ↓↓↓↓↓↓↓↓↓↓↓
    public virtual void OnDragging()
    {
        if (draggingHandler != null)
        {
            draggingHandler(this, new SimpleEventArgs(mOffset));
        }
    }

    public virtual void OnDragOver()
    {
        if (dragOverHandler != null)
        {
            dragOverHandler(this, new SimpleEventArgs(mOffset));
        }
    }

    public virtual void OnDbClick()
    {
        if (doubleClickHandler != null && bDoubleClick)
        {
            doubleClickHandler(this, new SimpleEventArgs(null));
        }
    }

    private void OnClick()
    {
        if (!bSingleClick && singleClickHandler != null)
        {
            singleClickHandler(this, new SimpleEventArgs(null));
        }
    }

    public virtual void OnSingleClick()
    {
        if (singleClickHandler != null && bSingleClick)
        {
            singleClickHandler(this, new SimpleEventArgs(null));
        }
    }

    public virtual void OnLongPressed()
    {
        if (longPressStartHandler != null)
        {
            longPressStartHandler(this, new SimpleEventArgs(null));
        }
    }

    public virtual void OnLongPressOver()
    {
        if (longPressOverHandler != null)
        {
            longPressOverHandler(this, new SimpleEventArgs(null));
        }
    }

    #region 点击事件

    public event EventHandler<SimpleEventArgs> singleClickHandler;
    public event EventHandler<SimpleEventArgs> doubleClickHandler;
    public event EventHandler<SimpleEventArgs> longPressStartHandler;
    public event EventHandler<SimpleEventArgs> longPressOverHandler;
    public event EventHandler<SimpleEventArgs> draggingHandler;
    public event EventHandler<SimpleEventArgs> dragOverHandler;

    #endregion
    //以上为可被用户重写的函数 ↑↑↑↑↑↑↑↑↑↑↑


    //判断是否和给定包围盒处于相交关系
    //以屏幕坐标计算
    public bool IsIntersects(Bounds boundsInWorldCoord)
    {
        // Without a BoxCollider there is nothing to test, so it returns false.
        BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
        if (collider == null)
        {
            return false;
        }

        if (isDragging)
        {
            //拖拽过程中计算在屏幕坐标系中的包围盒
            var uiCamera = UICamera.currentCamera;
            if (uiCamera == null)
            {
                return false;
            }
            
            //自身的包围盒
            Vector3 selfBoundsMax = uiCamera.WorldToScreenPoint(collider.bounds.max);
            Vector3 selfBoundsMin = uiCamera.WorldToScreenPoint(collider.bounds.min);            
            Bounds uiBounds = new Bounds();

            // The own bounds are moved by the drag offset in screen pixels, and z is set to 0 so
            // only x and y overlap counts.
            Vector3 vOffset = new Vector3(mOffset.x, mOffset.y, 0);
            selfBoundsMin += vOffset;
            selfBoundsMax += vOffset;
            selfBoundsMin.Set(selfBoundsMin.x, selfBoundsMin.y, 0);
            selfBoundsMax.Set(selfBoundsMax.x, selfBoundsMax.y, 0);
            uiBounds.SetMinMax(selfBoundsMin, selfBoundsMax);

            //目标Collider的包围盒
            selfBoundsMax = uiCamera.WorldToScreenPoint(boundsInWorldCoord.max);
            selfBoundsMin = uiCamera.WorldToScreenPoint(boundsInWorldCoord.min);            
            selfBoundsMin.Set(selfBoundsMin.x, selfBoundsMin.y, 0);
            selfBoundsMax.Set(selfBoundsMax.x, selfBoundsMax.y, 0);
            // Bounds is a struct, so changing the parameter leaves the caller's value unchanged.
            boundsInWorldCoord.SetMinMax(selfBoundsMin, selfBoundsMax);

            return uiBounds.Intersects(boundsInWorldCoord);
        }
        else
        {
            // When not dragging, world-space bounds are compared directly.
            return collider.bounds.Intersects(boundsInWorldCoord);
        }
    }
}
