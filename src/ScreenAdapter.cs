using UnityEngine;

/**
 * Keeps its object at a point of the screen (layout) plus an offset, whatever the screen's size.
 * ReAdjust places it now; repositionNow places it on the next frame.
 */
public class ScreenAdapter : MonoBehaviour
{
	/** the screen width, in UI pixels, the offsets were set for */
	const float DESIGN_WIDTH = 1136f;

	public Adapter_Layout layout = Adapter_Layout.Center;
	/** position relative to the layout's point, in UI pixels */
	public Vector3 adp_offset;
	/** true: the horizontal offset stretches with the screen's width */
	public bool isOffsetRelative;
	public bool repositionNow;

	void OnEnable()
	{
		ReAdjust();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			ReAdjust();
		}
	}

	public void ReAdjust()
	{
		Vector3 offset = adp_offset;
		if (isOffsetRelative)
		{
			offset.x *= UIRoot.screenWidth / DESIGN_WIDTH;
		}
		// Center: the middle of the screen is the origin of the UI
		transform.localPosition = new Vector3(offset.x, offset.y, transform.localPosition.z);
	}

	/** same as ReAdjust */
	public void ReAjust()
	{
		ReAdjust();
	}
}

/**
 * The point of the screen a ScreenAdapter keeps its object at.
 */
public enum Adapter_Layout
{
	Center,
}
