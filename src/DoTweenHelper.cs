/*
 * Thin wrappers over DOTween.To for Vector3, Vector2 and float values, plus Sequence creation and
 * a scale-in tween for a transform.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public static class DoTweenHelper
{
    public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
    {
        return DOTween.To(getter, setter, endValue, duration);
    }

    public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
    {
        return DOTween.To(getter, setter, endValue, duration);
    }

    public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
    {
        return DOTween.To(getter, setter, endValue, duration);
    }

    /// <summary>
    /// 创建序列 记得kill掉
    /// </summary>
    public static Sequence Sequence()
    {
        return DOTween.Sequence();
    }

    /// <summary>
    /// 简易面板物体缩放信息 如果该 面板 设置了渐入渐出 则变为子类缩放 否则设置自身动画
    /// </summary>
    public static TweenerCore<Vector3, Vector3, VectorOptions> SimpleScaleTwenn(this Transform _trans)
    {
        // Because the getter always returns half scale, the transform jumps to 0.5 and grows to 1
        // over 0.3 seconds, whatever its scale was before.
        return DoTweenHelper.To(() => Vector3.one * 0.5f, (_newScale) => _trans.localScale = _newScale, Vector3.one, 0.3f);
    }
}
