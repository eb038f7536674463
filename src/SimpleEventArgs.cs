using System;
using UnityEngine;

/// <summary>
/// 简易的 EventArgs
/// </summary>
public class SimpleEventArgs : EventArgs
{
    /// <summary>
    /// Untyped payload that receivers must cast. It is null when none is given.
    /// </summary>
    public object data;
    /// <summary>
    /// 构造函数 
    /// </summary>
    public SimpleEventArgs(object obj = null)
    {
        this.data = obj;
    }
}
