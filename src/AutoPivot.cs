/*
 * Moves this object so that its widget bounds line up with a chosen NGUI pivot around the position
 * it had in Awake. pivotOffset turns the pivot into fractions of the bounds size. Reposition
 * applies them, either when called directly, by a SendMessage such as the one CommonList sends, or
 * once in LateUpdate after repositionNow is set.
 */
using UnityEngine;

public class AutoPivot : MonoBehaviour {

	public UIWidget.Pivot mPivot = UIWidget.Pivot.Center;

	private Vector3 pivotPosition;

	/// <summary>
	/// Example: Center gives (-0.5, 0.5), TopRight gives (-1, 0) and BottomLeft gives (0, 1).
	/// Left-side and top-side pivots fall to the default 0 on their axis.
	/// </summary>
	public Vector2 pivotOffset
	{
		get{
			Vector2 vec = Vector2.zero;
			switch (mPivot)
			{
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Bottom:
				vec.x = -0.5f;
				break;
			case UIWidget.Pivot.TopRight:
			case UIWidget.Pivot.Right:
			case UIWidget.Pivot.BottomRight:
				vec.x = -1;
				break;
			default:
				vec.x = 0;
				break;
			}
			switch (mPivot)
			{
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Right:
				vec.y = 0.5f;
				break;
			case UIWidget.Pivot.BottomLeft:
			case UIWidget.Pivot.Bottom:
			case UIWidget.Pivot.BottomRight:
				vec.y = 1f;
				break;
			default:
				vec.y = 0f;
				break;
			}
			return vec;
		}
	}

    public bool repositionNow=false;

	public void Awake()
	{
		// Every later Reposition measures from this anchor, not from the current position, so
		// repeated calls do not drift.
		pivotPosition = transform.localPosition;
	}

    
	public void Reposition()
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(this.gameObject.transform);

		Vector3 v3 = pivotPosition;
		// Example: Center pivot with bounds 200 by 100 moves the object 100 left and 50 up from
		// the anchor.
		v3.x += pivotOffset.x * b.size.x;
		v3.y += pivotOffset.y * b.size.y;
		transform.localPosition = v3;

	}

    void LateUpdate()
    {
       if(repositionNow)
       {
            // The flag is cleared before the call, so one request gives exactly one reposition.
            repositionNow=false;
            Reposition();

            
       }
    }

}
