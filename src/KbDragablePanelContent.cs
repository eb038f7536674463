/*
 * Decides, from the first drag movement after a press, whether this item is dragged and dropped or
 * passes the gesture to the enclosing NGUI draggable panel to scroll it. OnPress resets the state
 * and looks up the panel. OnDrag classifies the first delta and then either calls the virtual drag
 * hooks or forwards dragging to the panel. On release, either the drop hook runs or the panel is
 * released.
 */
using UnityEngine;

public class KbDragablePanelContent : MonoBehaviour
{
	public enum MotionType
	{
		None,
		Scroll,
		DragDrop,
	};

	bool mIsDragging = false;
	UIDraggablePanel mDraggablePanel;
	MotionType motion = MotionType.DragDrop;
	/// <summary>
	/// Total drag movement since the latest press, added up only in drag-drop mode, for subclasses
	/// to read.
	/// </summary>
	protected Vector3 mOffset = Vector3.zero;
	
	void Awake()
	{
	}
	
	void Start()
	{
		
	}
	
	public virtual void OnDragStart()
	{
		
	}
	
	public virtual void OnDragging(Vector2 delta)
	{
		
	}
	
	public virtual void OnDragDrop()
	{
		
	}
	
	void OnDrag(Vector2 delta)
	{
		if(!mIsDragging)
		{
			mIsDragging = true;
			MotionDetect(delta);
			if(motion == MotionType.DragDrop)
				OnDragStart();
			else if(motion == MotionType.Scroll)
			{
				mDraggablePanel.Press(true);
				mDraggablePanel.Drag();
			}
		}
		else if(motion == MotionType.DragDrop)
		{
			mOffset += (Vector3)delta;
			OnDragging(delta);
		}
		else mDraggablePanel.Drag();
	}
	
	void OnPress(bool isPressed)
	{
		// A press with no drag in between leaves motion as None, so the release calls no hook.
		mIsDragging = false;
		
		if (isPressed)
		{
			InitItem();
			mOffset = new Vector3(0f, 0f, 0f);
		}
		else
		{
			if(motion == MotionType.DragDrop)
				OnDragDrop();
			else if(motion == MotionType.Scroll)
				mDraggablePanel.Press(isPressed);
		}
		Collider c = collider;
		// The collider is turned off while the item is held and turned back on at release.
		if (c != null) c.enabled = !isPressed;
	}
	
	void InitItem()
	{
		mDraggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		motion = MotionType.None;
	}
	
	/// <summary>
	/// Scrolling is chosen only for a mostly along-axis first move on a one-axis panel. For a
	/// horizontal panel (y scale zero), delta (5,2) passes all three tests and scrolls, while
	/// (0.5,3) stays drag-drop.
	/// </summary>
	void MotionDetect(Vector2 delta)
	{
		motion = MotionType.DragDrop;
		if(mDraggablePanel != null)
		{
			if(mDraggablePanel.scale.y == 0)
			{
				if(Mathf.Abs(delta.x) > 0.6f && Mathf.Abs(delta.y) < 20 && Mathf.Abs(delta.y / delta.x) < 6)
					motion = MotionType.Scroll;
			}
			else if(mDraggablePanel.scale.x == 0)
			{
				if(Mathf.Abs(delta.y) > 0.6f && Mathf.Abs(delta.x) < 20 && Mathf.Abs(delta.x / delta.y) < 6)
					motion = MotionType.Scroll;
			}
		}
	}
}
