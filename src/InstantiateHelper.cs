/*
 * Creates NGUI children from prefabs under a container. It offers a single clone that keeps the
 * prefab's z, batch clones made in one frame, and a coroutine that adds one clone per frame and
 * hands over the full array at the end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// 动态创建辅助类
/// </summary>
public static class InstantiateHelper
{
    /// <summary>
    /// 克隆一个Prefab
    /// </summary>
    public static T Instantiate<T>(GameObject container, T prefab, bool resetZ = false)
          where T : MonoBehaviour
    {
        T _ins = NGUITools.AddChild(container, prefab.gameObject).GetComponent<T>();
        Vector3 localpos = _ins.transform.localPosition;
        // Only z is copied from the prefab; x and y stay as AddChild placed them.
        localpos.z = prefab.transform.localPosition.z;
        _ins.transform.localPosition = localpos;
        return _ins;
    }

    /// <summary>
    /// 生成一个通过GameObject
    /// </summary>
    public static T InstantiateByGameObject<T>(GameObject container, GameObject prefab)
        where T : MonoBehaviour
    {
        // Looks up T on the prefab and forwards it, leaving resetZ false.
        return Instantiate(container, prefab.GetComponent<T>());
    }

    /// <summary>
    /// 多次生成协程版
    /// </summary>
    /// <param name="container"></param>
    /// <param name="prefab"></param>
    /// <param name="count"></param>
    /// <param name="onStep"></param>
    /// <param name="endCallback"></param>
    public static void MulitInstantiateCoroutine<T>(GameObject container, T prefab, int count, Action<int, T> onStep = null, Action<T[]> endCallback = null)
        where T : Component
    {
        // The coroutine runs on the DevlopMono singleton, so this returns at once and the clones
        // arrive over later frames.
        BaseMonoSingleton<DevlopMono>.Instance.StartCoroutine(IE_MulitInstantiate(container, prefab, count, onStep, endCallback));
    }
    private static System.Collections.IEnumerator IE_MulitInstantiate<T>(GameObject container, T prefab, int count, Action<int, T> onStep = null, Action<T[]> endCallback = null)
        where T : Component
    {
        // A negative count becomes zero, which gives an empty array and an immediate end callback.
        count = Mathf.Max(0, count);
        T[] _arr = new T[count];
        int _idx = 0;
        // The prefab is deactivated first so every clone starts inactive; the prefab stays
        // inactive afterwards.
        prefab.gameObject.SetActive(false);
        while (_idx < count)
        {
            _arr[_idx] = NGUITools.AddChild(container, prefab.gameObject).GetComponent<T>();
            if (onStep != null)
            {
                onStep(_idx, _arr[_idx]);
            }
            _idx++;
            // One clone per frame: with count 3, clones appear in frames 0, 1 and 2, and
            // endCallback runs in frame 3.
            yield return null;
        }
        if (endCallback != null)
            endCallback(_arr);
    }

    /// <summary>
    /// 多次生成
    /// </summary>
    public static T[] MulitInstantiate<T>(GameObject container, T prefab, int count, Action<int, T> onStep = null)
        where T : Component
    {
        // Unlike the coroutine version, a negative count is not clamped here, and allocating the
        // array throws.
        T[] _result = new T[count];
        for (int i = 0; i < count; i++)
        {
            _result[i] = NGUITools.AddChild(container, prefab.gameObject).GetComponent<T>();
            if (onStep != null)
                onStep(i, _result[i]);
        }
        return _result;
    }

    /// <summary>
    /// 多次生成 通过GameObject 
    /// </summary>
    public static GameObject[] MulitInstantiateGO(GameObject container, GameObject prefab, int count, Action<int, GameObject> onStep = null)
    {
        GameObject[] _result = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            _result[i] = NGUITools.AddChild(container, prefab.gameObject);
            if (onStep != null)
                onStep(i, _result[i]);
        }
        return _result;
    }
}
