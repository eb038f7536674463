// Stand-in for NGUI's UIDraggablePanel and UIDragPanelContents: a clipped panel whose content is scrolled by moving the panel while shifting its clip range back, kept within the content's bounds, with momentum, scroll bars and the game's drag switch and events.
using System;
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring
	}

	public delegate void OnDragFinished();

	public bool restrictWithinPanel = true;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	/** Which axes dragging moves along (0 for a fixed axis). */
	public Vector3 scale = Vector3.one;
	public float momentumAmount = 35f;
	/** Where ResetPosition puts the view: 0,0 shows the content's top left, 1,1 its bottom right. */
	public Vector2 relativePositionOnReset = Vector2.zero;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public OnDragFinished onDragFinished;
	/** Set to have the position reset at the end of the frame (after tables and grids are laid out). */
	public bool resetPosition;
	/** Whether the clipping follows a repositioned content; nothing is clipped here. */
	public bool repositionClipping;
	/** Whether presses and drags move the panel. */
	public bool enableDrag = true;
	public Vector3 currentMomentum = Vector3.zero;

	/** Told the offset each time the panel moves. */
	public event Action<Vector3> OnMovingEvent;
	/** Told after the position is reset. */
	public event EventHandler OnReposition;

	UIPanel mPanel;
	Bounds mBounds;
	bool mCalculatedBounds;
	bool mBoundsSet;
	bool mPressed;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	/** The content's bounds in the panel's space: from its widgets, or as last set. */
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
		set
		{
			mBounds = value;
			mCalculatedBounds = true;
			mBoundsSet = true;
		}
	}

	/** The x of the panel's clip centre. */
	public float ClipX
	{
		get { return panel.clipRange.x; }
		set
		{
			Vector4 cr = panel.clipRange;
			cr.x = value;
			panel.clipRange = cr;
		}
	}

	/** Whether the panel is being pressed (touched) to drag. */
	public bool isPressDown
	{
		get { return mPressed; }
	}

	void Awake()
	{
		mPanel = panel;
	}

	/** Whether the view is being dragged, carried by momentum or sprung into place. */
	public bool IsMoving()
	{
		if (mPressed || currentMomentum.sqrMagnitude > 0.0001f)
		{
			return true;
		}
		SpringPanel[] springs = GetComponents<SpringPanel>();
		return springs.Length > 0 && springs[0].enabled;
	}

	/** Scrolls by an offset: moves the panel and shifts its clip range back so the view stays put. */
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
		UpdateScrollbars(false);
		if (OnMovingEvent != null)
		{
			OnMovingEvent(relative);
		}
	}

	/** Brings the content back within the view: springs there, or jumps when instant. */
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (scale.x == 0f)
		{
			constraint.x = 0f;
		}
		if (scale.y == 0f)
		{
			constraint.y = 0f;
		}
		if (constraint.sqrMagnitude <= 0.000001f)
		{
			return false;
		}
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			SpringPanel.Begin(gameObject, transform.localPosition + constraint, 13f);
		}
		else
		{
			MoveRelative(constraint);
			currentMomentum = Vector3.zero;
		}
		return true;
	}

	public void DisableSpring()
	{
		SpringPanel[] springs = GetComponents<SpringPanel>();
		if (springs.Length > 0)
		{
			springs[0].enabled = false;
		}
	}

	/** Shows the part of the content at x (0 left, 1 right) and y (0 top, 1 bottom). */
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y)
		{
			return;
		}
		Vector4 cr = panel.clipRange;
		float hx = cr.z * 0.5f;
		float hy = cr.w * 0.5f;
		float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		float oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		Vector3 pos = transform.localPosition;
		if (scale.x != 0f)
		{
			pos.x += cr.x - ox;
			cr.x = ox;
		}
		if (scale.y != 0f)
		{
			pos.y += cr.y - oy;
			cr.y = oy;
		}
		transform.localPosition = pos;
		panel.clipRange = cr;
		if (updateScrollbars)
		{
			UpdateScrollbars(false);
		}
	}

	/** Recalculates the content's bounds and shows it from relativePositionOnReset (its top left by default). */
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		mBoundsSet = false;
		currentMomentum = Vector3.zero;
		DisableSpring();
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);
		if (OnReposition != null)
		{
			OnReposition(this, EventArgs.Empty);
		}
	}

	/** Puts the view and its scroll bars back to the start. */
	public void ResetScrollBar()
	{
		ResetPosition();
		UpdateScrollbars(true);
	}

	/** Sets the scroll bars' size and value from the content's bounds and the view. */
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (horizontalScrollBar == null && verticalScrollBar == null)
		{
			return;
		}
		if (recalculateBounds && !mBoundsSet)
		{
			mCalculatedBounds = false;
		}
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		if (horizontalScrollBar != null)
		{
			float over = b.size.x - cr.z;
			horizontalScrollBar.barSize = b.size.x > 0f ? Mathf.Clamp01(cr.z / b.size.x) : 1f;
			horizontalScrollBar.scrollValue = over > 0f ? Mathf.Clamp01((cr.x - cr.z * 0.5f - b.min.x) / over) : 0f;
		}
		if (verticalScrollBar != null)
		{
			float over = b.size.y - cr.w;
			verticalScrollBar.barSize = b.size.y > 0f ? Mathf.Clamp01(cr.w / b.size.y) : 1f;
			verticalScrollBar.scrollValue = over > 0f ? Mathf.Clamp01((b.max.y - cr.y - cr.w * 0.5f) / over) : 0f;
		}
	}

	/** A touch went down on (or up from) the content. */
	public void Press(bool pressed)
	{
		if (!enabled || !enableDrag || !gameObject.activeInHierarchy)
		{
			return;
		}
		mPressed = pressed;
		if (pressed)
		{
			currentMomentum = Vector3.zero;
			DisableSpring();
			return;
		}
		if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && dragEffect == DragEffect.MomentumAndSpring)
		{
			RestrictWithinBounds(false);
		}
		if (onDragFinished != null)
		{
			onDragFinished();
		}
	}

	/** The pressing touch moved: scrolls by its movement (screen pixels turned into UI units) along the allowed axes. */
	public void Drag()
	{
		if (!enabled || !enableDrag || !mPressed || UICamera.currentTouch == null)
		{
			return;
		}
		Vector2 d = UICamera.currentTouch.delta;
		float pixel = Screen.height > 0 ? (float)UIRoot.screenHeight / Screen.height : 1f;
		Vector3 offset = new Vector3(d.x * scale.x, d.y * scale.y, 0f) * pixel;
		currentMomentum = Vector3.Lerp(currentMomentum, currentMomentum + offset * (0.01f * momentumAmount), 0.67f);
		MoveRelative(offset);
		if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring)
		{
			RestrictWithinBounds(true);
		}
	}

	void LateUpdate()
	{
		if (!mBoundsSet)
		{
			mCalculatedBounds = false;
		}
		if (resetPosition)
		{
			resetPosition = false;
			ResetPosition();
		}
		if (mPressed || dragEffect == DragEffect.None || currentMomentum.sqrMagnitude <= 0.0001f)
		{
			currentMomentum = mPressed ? currentMomentum : Vector3.zero;
			return;
		}
		Vector3 step = currentMomentum * Mathf.Min(1f, Time.unscaledDeltaTime * 9f);
		currentMomentum -= step;
		MoveRelative(step);
		if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && currentMomentum.sqrMagnitude <= 0.0001f)
		{
			currentMomentum = Vector3.zero;
			RestrictWithinBounds(dragEffect != DragEffect.MomentumAndSpring);
		}
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		Find();
	}

	void Find()
	{
		if (draggablePanel == null)
		{
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		}
	}

	void OnPress(bool pressed)
	{
		Find();
		if (enabled && gameObject.activeInHierarchy && draggablePanel != null)
		{
			draggablePanel.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		Find();
		if (enabled && gameObject.activeInHierarchy && draggablePanel != null)
		{
			draggablePanel.Drag();
		}
	}
}
