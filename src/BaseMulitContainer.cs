using UnityEngine;
using System;

/// <summary>
/// 多容器基类
/// </summary>
public abstract class BaseMulitContainer : MonoBehaviour, IMulitContainer
{
    /// <summary>
    /// 最大数量
    /// </summary>
    public abstract int MaxCount
    {
        get;
    }

    /// <summary>
    /// 当前 index
    /// </summary>
    public abstract int CurIndex
    {
        get;
    }

    /// <summary>
    /// 子类重置方法
    /// </summary>
    public abstract void Reset();

    /// <summary>
    /// 获取下一個Item
    /// </summary>
    public abstract object GetNextItem();

    /// <summary>
    /// 获取上一個Item
    /// </summary>
    public abstract object GetPrevItem();

    /// <summary>
    /// Listener for slot item clicks, taking an int. It is a public field, so any caller may
    /// replace or clear it.
    /// </summary>
    public System.Action<int> OnSlotItemClick;
}
