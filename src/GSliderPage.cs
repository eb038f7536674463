/*
 * A single carousel page that moves itself horizontally with a TweenPosition and deactivates
 * itself once it has slid off-screen; inSlide decides whether the carousel shows and cycles to it.
 */
using UnityEngine;

public class GSliderPage : MonoBehaviour
{
    public string titleKey;
    public TweenPosition tweenPosition;

    public bool inSlide {
        get {
            return _inslide;
        }
        set {
            _inslide = value;
        }
    }

    bool _inslide = true;
    bool hideTweenEnd = false;

    /// <summary>
    /// Adds the tween component on first use, so pages need not be set up with one.
    /// </summary>
    void CheckTween() {
        if (tweenPosition == null) {
            tweenPosition = gameObject.AddComponent<TweenPosition>();
        }
    }

    /// <summary>
    /// Snaps to fx, then tweens to tx over time. A move that ends farther from 0 than it started,
    /// such as 0→-600, is treated as leaving and deactivates the page after time. A move such as
    /// 600→0 keeps it active.
    /// </summary>
    public void SlideTo(float fx, float tx, float time = 0.25f) {
        CheckTween();
        Vector3 pos = transform.localPosition;
        pos.x = fx;
        tweenPosition.Reset();
        tweenPosition.from = pos;
        transform.localPosition = pos;
        pos.x = tx;
        tweenPosition.to = pos;
        gameObject.SetActive(true);
        tweenPosition.duration = time;
        tweenPosition.Play(true);
        hideTweenEnd = Mathf.Abs(tx) > Mathf.Abs(fx);
        Invoke("TweenEnd", time);
    }

    void TweenEnd() {
        if (hideTweenEnd) {
            gameObject.SetActive(false);
        }
    }
}
