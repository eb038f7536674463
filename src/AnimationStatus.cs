using System;
using UnityEngine;

/// <summary>
/// 序列帧动画参数
/// </summary>
public class AnimationStatus
{
    /// <summary>
    /// SpriteNameGetter is called for every frame from 0 through TotalFrame inclusive, so it must
    /// handle TotalFrame + 1 indices.
    /// </summary>
    public AnimationStatus()
    {
    }

    /// <summary>
    /// 总帧数 (从0帧开始, 连续增加)
    /// </summary>
    /// <value>The total frame.</value>
    public int TotalFrame { get; set; }
    /// <summary>
    /// 每帧图片名字的获取函数
    /// </summary>
    /// <value>The sprite name getter.</value>
    public Func<int, string> SpriteNameGetter { get; set; }

    /// <summary>
    /// 动画结束后的回调函数
    /// </summary>
    public Action AnimationFinishedHandler { get; set; }
}
