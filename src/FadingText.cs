/*
 * Label whose alpha is set from mAlpha every frame, so animating mAlpha fades it. PlayAni sets
 * text and colour, then restarts the animation.
 */
using UnityEngine;

public class FadingText : MonoBehaviour {

    public Animation ani;
    public UILabel lb;
    public float mAlpha;

    void Awake() {
    }

    void Update() {
        this.SetAlpha( mAlpha );
    }

    private void SetAlpha(float v) {
        if( null != lb ) {
            Color c = lb.color;
            c.a = v;
            lb.color = c;
        }
    }

    public void SetContext (object o) {
        PrideRo.Utils.SetLabel( this.lb, o );
    }

    public void PlayAni(object ctx, Color color) {

        PrideRo.Utils.SetLabel( this.lb, ctx );
        // This colour's alpha is replaced by mAlpha on the next Update.
        lb.color = color;

        ani.Rewind();
        ani.Play ();
    }
}
