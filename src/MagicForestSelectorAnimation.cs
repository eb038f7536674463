/*
 * Turns horizontal drags into a rotating carousel of the child transforms. Start records each
 * child's position and scale as fixed slots. Dragging accumulates a fraction in delta and lerps
 * every item from its slot toward the next or previous one. When delta reaches one full step, the
 * item list is rotated so items line up with the slots again. On release a coroutine finishes the
 * step in the drag's direction, then MoveEvent reports the new current index.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 魔法森林选择开启类型时的环形动画
/// </summary>
public class MagicForestSelectorAnimation : MonoBehaviour
{
    [SerializeField]
    private DragControl m_DragControl;

    [SerializeField]
    private LinkedList<Transform> m_selectItem;

    private Vector3[] m_pos;
    private Vector3[] m_scale;

    private bool m_disableDrag = false;
    private int m_curIndex = 0;
    public Action<int> MoveEvent = null;

    private readonly float m_speed = 1.0f;
    void Start()
    {
        // init
        Transform[] trans = TransformExtension.GetAllChilds(transform);
        // 转换成链表，以便更新
        m_selectItem = new LinkedList<Transform>(trans);
        // Slot i keeps child i's starting position and scale; as items rotate, only the linked
        // list's order changes, not these arrays.
        m_pos = Array.ConvertAll(trans, (_trans) =>
        {
            return _trans.localPosition;
        });

        m_scale = Array.ConvertAll(trans, (_trans) =>
        {
            return _trans.localScale;
        });
    }

    private void OnEnable()
    {
        m_DragControl.DragEvent += OnScroll;
        m_DragControl.PressEvent += OnPressHandler;
    }

    private void OnDisable()
    {
        m_DragControl.DragEvent -= OnScroll;
        m_DragControl.PressEvent -= OnPressHandler;
    }

    private void OnScroll(Vector2 dragDelta)
    {
        if (m_disableDrag)
            return;

        float _delt = dragDelta.x;
        float time = CalSpeed(_delt);
        Move(time);
        UpdateList();
    }
    float delta = 0;
    private void OnPressHandler(bool pressed)
    {
        if (m_disableDrag)
            return;
        bool isPress = pressed;
        if (isPress)
        {
            delta = 0;
        }
        else
        {
            // A press and release without a drag leaves delta at zero, so nothing animates and
            // MoveEvent is not raised.
            if (Mathf.Abs(delta) <= float.Epsilon)
            {
                // no move
                return;
            }
            StartCoroutine(IE_MoveToTarget());
        }
    }

    private void Move(float _delta)
    {
        // Each call adds at most 0.1, so a full step takes at least ten calls.
        _delta = Mathf.Clamp(_delta, -0.1f, 0.1f);
        delta += _delta;

        bool isClockWise = delta > 0;
        RealMove(delta, isClockWise);
    }

    private void RealMove(float _delta, bool isClockWise)
    {
        // Direction is passed separately, so only the size of delta is used as the lerp fraction.
        _delta = _delta < 0 ? -_delta : _delta;
        // find current transform pos.
        int tempIndex = 0;

        Func<int, int> destinationIdxCalculate = (temp) =>
        {
            if (isClockWise)
            {
                // Positive delta moves each item toward the next slot, wrapping 4 to 0 with five
                // slots; negative delta moves it toward the previous slot, wrapping 0 to 4.
                return (temp + 1) % m_pos.Length;
            }
            int d = temp - 1;
            d = d < 0 ? m_pos.Length - 1 : d;
            return d;
        };

        foreach (var tran in m_selectItem)
        {
            tempIndex = tempIndex % m_selectItem.Count;
            tran.localPosition = Vector3.Lerp(m_pos[tempIndex], m_pos[destinationIdxCalculate(tempIndex)], _delta);
            tran.localScale = Vector3.Lerp(m_scale[tempIndex], m_scale[destinationIdxCalculate(tempIndex)], _delta);
            tempIndex++;
        }
    }


    private void UpdateList()
    {
        if (Mathf.Abs(delta) < 1)
        {
            return;
        }

        if (delta > 0)
        {
            // After a full positive step the last item sits in slot 0, so moving it to the front
            // keeps each list position equal to its slot index.
            LastToFirst();
            m_curIndex--;
            m_curIndex = m_curIndex < 0 ? m_selectItem.Count - 1 : m_curIndex;
        }
        else
        {
            FirstToLast();
            m_curIndex++;
            m_curIndex = m_curIndex % m_selectItem.Count;
        }

        delta = 0;
    }

    // 最后一个元素放到首位
    private void LastToFirst()
    {
        var tran = m_selectItem.Last;
        m_selectItem.RemoveLast();
        m_selectItem.AddFirst(tran);
    }

    // 第一个元素 放到最后位置
    private void FirstToLast()
    {
        var tran = m_selectItem.First;
        m_selectItem.RemoveFirst();
        m_selectItem.AddLast(tran);
    }

    private IEnumerator IE_MoveToTarget()
    {
        m_disableDrag = true;
        // Scaling by ten keeps the release motion in the drag's direction, and Move then clamps
        // it: a delta of 0.3 gives 0.1 per frame and about seven frames to finish.
        float _direct = delta * 10;

        while (Mathf.Abs(delta) < 1)
        {
            Move(_direct);
            yield return null;
        }
        UpdateList();
        yield return null;
        m_disableDrag = false;

        if (MoveEvent != null)
        {
            MoveEvent(m_curIndex % m_selectItem.Count);
        }
    }

    private float CalSpeed(float _direct)
    {
        // A 30-pixel drag at 0.016 seconds per frame gives 0.048 of a step before clamping.
        float _time = _direct * Time.deltaTime * 0.1f;
        return _time;
    }
}
