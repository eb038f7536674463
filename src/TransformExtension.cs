/*
 * Transform helpers that return the children in index order, return their GameObjects, and destroy
 * a list of GameObjects.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Transform 相关扩展
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// 获取所有子类
    /// </summary>
    public static Transform[] GetAllChilds(this Transform _trans)
    {
        // A null or childless transform gets an empty array, never null, so callers can always
        // loop over the result.
        if (_trans == null || _trans.childCount == 0)
            return new Transform[] { };
        Transform[] _result = new Transform[_trans.childCount];
        for (int i = 0, length = _trans.childCount; i < length; i++)
            _result[i] = _trans.GetChild(i);
        return _result;
    }

    /// <summary>
    /// 获取所有子类go
    /// </summary>
    public static GameObject[] GetAllChildsGameObject(this Transform _trans)
    {
        var _all = _trans.GetAllChilds();
        // Because GetAllChilds treats null as empty, this also returns an empty array for a null
        // transform.
        return Array.ConvertAll<Transform, GameObject>(_all, _ori => _ori.gameObject);
    }

    /// <summary>
    /// 销毁所有该Object
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="_gos"></param>
    public static void DestroyAll(this object _obj, IList<GameObject> _gos)
    {
        // Destroy is deferred by Unity until the end of the current frame, so the objects still
        // exist right after this returns.
        foreach (GameObject _go in _gos)
            MonoBehaviour.Destroy(_go); 
    }
}
