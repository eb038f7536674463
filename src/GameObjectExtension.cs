/*
 * Extension methods for GameObject, Component and UITexture: typed component lookup that gives
 * null when missing, a name built from all ancestors, texture assignment that treats a null target
 * by build type, and destroying every child.
 */
using UnityEngine;
using System.Text;
using System;
 
/// <summary>
/// GameObject 扩展类
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// 获取组件扩展类 如果不存在返回null
    /// </summary>
    public static T GetComponentExtension<T>(this GameObject go)
        where T : class
    {
        // The as cast gives null when the component is missing or is not a T.
        return go.GetComponent(typeof(T)) as T;
    }

    /// <summary>
    /// 获取当前Go 所在根的tranform名字
    /// </summary>
    public static string GetNameFormRoot(this GameObject go)
    {
        StringBuilder _result = new StringBuilder(go.name);
        // Ancestor names are prepended with no separator: "C" under "B" under root "A" goes "C",
        // then "BC", then "ABC", and stops at the root.
        for (Transform parent = go.transform; parent != null && parent.parent != null; parent = parent.parent)
            _result.Insert(0, parent.parent.name);
        return _result.ToString();
    }

    /// <summary>
    /// 获取该Component 如果不存在则返回null
    /// </summary>
    public static T GetComponentExtension<T>(this Component com)
          where T : class
    {
        return com.GetComponent(typeof(T)) as T;
    }

    /// <summary>
    /// 设置贴图 同时设置贴图 如果设置失败返回null
    /// </summary>
    public static UITexture SetTexture(this UITexture _uiTex, Texture _tex)
    {
        if (_uiTex == null)
        {
            // Development builds get null back for a null target; other builds throw.
            if (Versions.isDevelop)
            {
                return null;
            }
            throw new System.NullReferenceException();
        }
        _uiTex.mainTexture = _tex;
        return _uiTex;
    }

    /// <summary>
    /// 销毁所有子类
    /// </summary>
    public static void DestoryAllChild(this GameObject _go)
    {
        if (_go == null || _go.transform.childCount < 1)
            return;
        Transform _trans = _go.transform;
        // DestroyImmediate removes the child at once and shifts indices, so walking from the last
        // child keeps each remaining index valid.
        for (int i = _trans.childCount - 1; i >= 0; i--)
            GameObject.DestroyImmediate(_trans.GetChild(i).gameObject);
    }
}
