using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 泛型EventArgs 这里应该不用加访问器了吧 最好可空 因为访问器对于GC会产生垃圾
/// </summary>
public class StructEventArgs<T> : EventArgs where T : struct
{
    public T Data;

    /// <summary>
    /// [Optional] lets callers omit data, which then becomes default(T).
    /// </summary>
    public StructEventArgs([Optional]T data)
    {
        this.Data = data;
    }
}
