/*
 * Plays a one-shot glow on NGUI sprites with a DOTween sequence: the light area fades in, then the
 * frame fades in while the area fades out, then the frame fades out while growing to 1.1 times its
 * original scale. Each Play first resets both sprites to alpha 0 and hides the particle object,
 * which is shown again half a second later through Invoke.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 外部发光效果
/// </summary>
public class OuterGlow : MonoBehaviour
{
    [SerializeField]
    private UISprite spr_lightArea, spr_lightFrames; //变亮区域 光圈
    [SerializeField]
    private ParticleSystem _particleSystem;

    private Vector3 _origiScale;

    void Awake()
    {
        // Captured once, so every Play scales from the same base instead of compounding 1.1 times
        // per run.
        _origiScale = spr_lightFrames.transform.localScale;
    }

    void Start()
    {
        ResetToBegin();
    }

    [ContextMenu("play")]
    public void Play()
    {
        ResetToBegin();
        // Each tween property builds a new tween when read, so every Play gets a fresh set for its
        // sequence.
        DOTween.Sequence()
            .Append(LightAreaTween)
            .Append(LightFramesFadeInTween)
            .Join(LightAreaFadeOutTween)
            .Append(LightFramesTween)
            .Join(LightFramesTween2).OnComplete(AnimationFinished);
        Invoke("Test", 0.5f);
    }

    private void Test()
    {
        _particleSystem.gameObject.SetActive(true);
    }

    private void AnimationFinished()
    {
    }

    private void ResetToBegin()
    {
        spr_lightArea.alpha = 0;
        spr_lightFrames.alpha = 0;
        _particleSystem.gameObject.SetActive(false);
    }

    /// <summary>
    /// 变亮区域
    /// </summary>
    private Tween LightAreaTween
    {
        get
        {
            return DoTweenHelper.To(
                 () => 0,
                 (float _alpha) => { spr_lightArea.alpha = _alpha; },
                 1f, 0.5f).SetEase(Ease.Linear);
        }
    }
    /// <summary>
    /// 变亮区域淡出
    /// </summary>
    private Tween LightAreaFadeOutTween
    {
        get
        {
            return DoTweenHelper.To(
                 () => spr_lightArea.alpha,
                 (float _alpha) => { spr_lightArea.alpha = _alpha; },
                 0f, 0.5f);
        }
    }

    /// <summary>
    /// 发光边框淡入
    /// </summary>
    private Tween LightFramesFadeInTween
    {
        get
        {
            return DoTweenHelper.To(
                () => 0,
                (float _alpha) => { spr_lightFrames.alpha = _alpha; },
                1, 0.5f);
        }
    }

    private Tween LightFramesTween
    {
        get
        {
            return DoTweenHelper.To(
                () => 1,
                (float _alpha) => { spr_lightFrames.alpha = _alpha; },
                0, 0.5f);
        }
    }

    private Tween LightFramesTween2
    {
        get
        {
            // Resets the frame to the captured scale when the tween is built, so the scale-up
            // always ends at 1.1 times the original.
            spr_lightFrames.transform.localScale = _origiScale;
            var t = spr_lightFrames.transform.DOScale(_origiScale * 1.1f, 0.5f);
            return t;
        }
    }
}
