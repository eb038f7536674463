/*
 * Loads prefabs from Resources by path through GetPrefab, returning null when the asset is missing
 * or is not a GameObject.
 */
using UnityEngine;

public static class PrefabHelper
{
    public static GameObject GetPrefab(string _prefabPath)
    {
        return GetPrefabFromResource(_prefabPath);
    }

    /// <summary>
    /// 从Resource面板中获取Prefab
    /// </summary>
    /// <param name="_path"></param>
    /// <returns></returns>
    private static GameObject GetPrefabFromResource(string _path)
    {
        return Resources.Load(_path) as GameObject;
    }

    private static GameObject GetPrefabFromAssetBundle(string _path)
    {
        return null;
    }
}
