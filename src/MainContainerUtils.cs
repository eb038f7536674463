/*
 * Returns the root panel's GameObject from the MainContainer singleton, or null when no instance
 * exists.
 */
using UnityEngine;

public static class MainContainerUtils
{
    /// <summary>
    /// 获取顶级面板
    /// </summary>
    public static GameObject GetRootPanel()
    {
        return MainContainer._instance == null ? null : MainContainer._instance.RootPanel.gameObject;
    }
}
