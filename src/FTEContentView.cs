/*
 * Draws a highlight frame and a pointing arrow over a target widget for a guided step. setContent
 * stores the target, moves it forward on z and fixes the padding. Update then measures the
 * target's widget bounds each frame and passes them to setBounds, which sizes the frame and places
 * the arrow. Clicks on the frame go through clickHint, which calls clickHandler and forwards
 * OnClick and OnSingleClick to the target. OnDisable restores the target's saved z and rewinds any
 * TweenAlpha on it.
 */
using UnityEngine;

public class FTEContentView : MonoBehaviour
{
	private const float highLightObjZ = -360.0f; //用于保证环绕的框出现在上面
	
	public UISprite hightLight;
	private GameObject highLightObj;//加个透明的界面显示
	
	 public GameObject arrow;
    public GameObject arrowRoot;
    private Vector3 tweenup = new Vector3(0, 10, 0);
    private Vector3 tweendown = new Vector3(0, -10, 0);
    private Vector3 tweenleft = new Vector3(-10, 0, 0);
    private Vector3 tweenright = new Vector3(10, 0, 0);
    private Vector3 flipright = new Vector3(0, 180, 0);
    /// <summary>
    /// Euler angles for the arrow: 180 on y mirrors it, and the extra 270 or 90 on z turns it for
    /// placement at the top or bottom edge.
    /// </summary>
    private Vector3 fliptop = new Vector3(0, 180, 270);
    private Vector3 flipbottom = new Vector3(0, 180, 90);
    public TweenPosition arrowTween;
    public bool bBorder = true;       
    public bool bChangeZ = true;//changeZ by default
    public UISlicedSprite ssp;
    public UISprite sp;
    public TweenColor tc;
    public UIForwardEvents forwardEvents;
    private float oldObjZ;
    private Vector3 expandRect_;
    private Vector3 offsetRect_;
  
    public UIEventListener.VoidDelegate clickHandler;
    public bool bCanLick = false;
    public bool bDrag = false;//是否模拟新手引导拖拽操作
    /// <summary>
    /// Also 2 for the top edge, -2 for the bottom edge, other negatives for the right edge and
    /// other positives for the left edge; see setBounds.
    /// </summary>
    public int arrowDir = 0;//0为指向highLight的右边

    public bool notTrigerGame = false;		// 表示这个提示框只提示不触发
    public void Awake()
    {
        UIEventListener.Get(hightLight.gameObject).onClick = clickHint;
    }
	
	
	// Update is called once per frame
	public void Update ()
	{
        // While the frame is 50 units wide or less, the frame sprites and color tween are hidden
        // and then restored after SetTimeout's 300 delay, each null-checked because the view may
        // be gone by then.
        if (hightLight.transform.localScale.x <= 50f)
        {
            tc.gameObject.SetActive(false);
            ssp.alpha = 0;
            sp.alpha = 0;
            FPSDisplay.SetTimeout(300, () =>
            {
                if (ssp!=null)
                {
                    ssp.alpha = 1;
                }
                if (sp!=null)
                {
                    sp.alpha = 1;
                }
                if (tc!=null)
                {
                    tc.gameObject.SetActive(true);
                }
            }
            );
        }
		//连续设定Highlight框的位置
		if(highLightObj && highLightObj.activeInHierarchy)
		{
			
			// Bounds are measured again each frame, so the frame follows the target when it moves
			// or resizes.
			Bounds bd = NGUIMath.CalculateAbsoluteWidgetBounds(highLightObj.transform);
			
			setBounds(bd);
            if (bChangeZ)
            {
                Vector3 pos = highLightObj.transform.localPosition;
                pos.z = highLightObjZ;
                highLightObj.transform.localPosition = pos;
            }

		}
	}



    public void OnDisable()
    {
        if (highLightObj)
        {
            // oldObjZ was saved in setContent before the z change, so the target returns to its
            // own depth.
            Vector3 pos = highLightObj.transform.localPosition;
            pos.z = oldObjZ;
            highLightObj.transform.localPosition = pos;
			
			TweenAlpha cTweenAlpha = highLightObj.GetComponent<TweenAlpha>();
			if(cTweenAlpha)
			{
				cTweenAlpha.ResetToBegin();
			}
        }
    }

	//设置引导内容
	public void setContent(GameObject obj, float[] expandRect, float[] offsetRect, string highlightSpriteName = "fte_highLight")
	{
		// Update tracks nothing until this is called, because highLightObj stays null until then.
		highLightObj = obj;

        Vector3 pos = highLightObj.transform.localPosition;
        oldObjZ = pos.z;
        if (bChangeZ)
        {
            pos.z = highLightObjZ;
            highLightObj.transform.localPosition = pos;
        }

        // In drag mode forwarded events go to the target, so a drag on the overlay reaches it.
        if (bDrag)
        {
            forwardEvents.target = highLightObj;
        }
        hightLight.gameObject.SetActive(bBorder);
		hightLight.spriteName = highlightSpriteName;

        // Padding applies only when bCanLick is set; each array needs at least two values, x then
        // y.
        if (expandRect != null && bCanLick)
        {
            expandRect_ = new Vector3(expandRect[0], expandRect[1], 0);
        }
        else
        {
            expandRect_ = Vector3.zero;
        }
        if (offsetRect != null && bCanLick)
        {
            offsetRect_ = new Vector3(offsetRect[0], offsetRect[1], 0);
        }
        else
        {
            offsetRect_ = Vector3.zero;
        }
	}

    public void setBounds(Bounds bound)
    {
        //自适应大小,不用考虑anchor
        Vector3 min = bound.min;
        Vector3 max = bound.max;

        // Corners go into the parent's local space before the offset and padding are applied.
        // Example: min (0,0), max (100,40), offsetRect_ (5,0) and expandRect_ (10,10) give center
        // (55,20) and size (110,50).
        min = transform.parent.InverseTransformPoint(min);
        max = transform.parent.InverseTransformPoint(max);
        min += offsetRect_;
        max += offsetRect_;
        bound.SetMinMax(min, max);
        bound.Expand(expandRect_);
        hightLight.transform.localPosition = new Vector3(bound.center.x, bound.center.y, 0);
        hightLight.transform.localScale = new Vector3(bound.size.x, bound.size.y, 1);
        // The arrow shows only when the frame is clickable.
        arrowRoot.SetActive(bCanLick);
        if (bCanLick)
        {
            if (arrowDir == 0)
            {
                // The side is picked by comparing the frame's world x with the root camera: to the
                // right of it, the arrow sits on the left edge as drawn; otherwise it sits on the
                // right edge, mirrored. This branch keeps the tween endpoints that were last set.
                Vector3 eyePos = MainContainer._instance.rootCamera.transform.position;
                if (hightLight.transform.position.x > eyePos.x)
                {
                    arrowRoot.transform.localPosition = new Vector3(bound.center.x - bound.size.x / 2, bound.center.y, 0);
                    arrow.transform.localEulerAngles = Vector3.zero;
                }
                else
                {
                    arrowRoot.transform.localPosition = new Vector3(bound.center.x + bound.size.x / 2, bound.center.y, 0);
                    arrow.transform.localEulerAngles = flipright;
                }
            }
            else if (arrowDir == 2)
            {
                arrowRoot.transform.localPosition = new Vector3(bound.center.x, bound.center.y + bound.size.y / 2, 0);
                arrow.transform.localEulerAngles = fliptop;
                arrowTween.from = tweenup;
                arrowTween.to = tweendown;

            }
            else if (arrowDir == -2)
            {
                arrowRoot.transform.localPosition = new Vector3(bound.center.x, bound.center.y - bound.size.y / 2, 0);
                arrow.transform.localEulerAngles = flipbottom;
                arrowTween.from = tweenup;
                arrowTween.to = tweendown;

            }
            else if (arrowDir < 0)
            {
                arrowRoot.transform.localPosition = new Vector3(bound.center.x + bound.size.x / 2, bound.center.y, 0);
                arrow.transform.localEulerAngles = flipright;
                arrowTween.from = tweenleft;
                arrowTween.to = tweenright;
            }
            else
            {
                arrowRoot.transform.localPosition = new Vector3(bound.center.x - bound.size.x / 2, bound.center.y, 0);
                arrow.transform.localEulerAngles = Vector3.zero;
                arrowTween.from = tweenleft;
                arrowTween.to = tweenright;

            }
        }

    }
	/// <summary>
	/// Ignored unless bCanLick is set; when notTrigerGame is set, only clickHandler runs and the
	/// target gets no messages.
	/// </summary>
	void clickHint(GameObject obj)
    {
        if (!bCanLick)
        {
            return;
        }
        clickHandler(obj);
        if (!notTrigerGame)
        {
            highLightObj.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            highLightObj.SendMessage("OnSingleClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}
