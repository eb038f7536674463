// Stand-in for NGUI's UICenterOnChild: springs the draggable panel above it so that a child (the nearest one after a drag, or one by index) sits at the centre of the view, telling OnMoved upwards and onFinished when there.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	/** Which child is being centred: sent upwards as the OnMoved message. */
	public class CenterInfo
	{
		public int index;
		public GameObject centeredObject;
	}

	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	UIDraggablePanel mDrag;
	GameObject mCenteredObject;

	void OnEnable()
	{
		Recenter();
	}

	void OnDragFinished()
	{
		if (enabled)
		{
			Recenter();
		}
	}

	bool FindPanel()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			if (mDrag == null)
			{
				return false;
			}
			mDrag.onDragFinished = OnDragFinished;
			if (mDrag.horizontalScrollBar != null)
			{
				mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
			}
			if (mDrag.verticalScrollBar != null)
			{
				mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
			}
		}
		return mDrag.panel != null;
	}

	/** The view's centre in the panel's space, ahead by the drag's momentum. */
	Vector3 ViewCenter()
	{
		Vector4 cr = mDrag.panel.clipRange;
		Vector3 momentum = mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
		return new Vector3(cr.x, cr.y, 0f) - momentum;
	}

	/** Centres on the child nearest to the centre of the view. */
	public void Recenter()
	{
		if (!FindPanel())
		{
			return;
		}
		Transform panelTrans = mDrag.panel.cachedTransform;
		Vector3 center = ViewCenter();
		mDrag.currentMomentum = Vector3.zero;
		int closest = -1;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			float d = (panelTrans.InverseTransformPoint(child.position) - center).sqrMagnitude;
			if (d < min)
			{
				min = d;
				closest = i;
			}
		}
		CenterOn(closest);
	}

	/** Centres on the child at that index (at once where no draggable panel holds it, as on a placeholder). */
	public void MoveIndex(int index)
	{
		if (FindPanel())
		{
			mDrag.currentMomentum = Vector3.zero;
		}
		CenterOn(index >= 0 && index < transform.childCount ? index : -1);
	}

	void CenterOn(int index)
	{
		if (index < 0)
		{
			mCenteredObject = null;
			return;
		}
		Transform child = transform.GetChild(index);
		mCenteredObject = child.gameObject;
		CenterInfo info = new CenterInfo();
		info.index = index;
		info.centeredObject = mCenteredObject;
		SendMessageUpwards("OnMoved", info, SendMessageOptions.DontRequireReceiver);
		if (mDrag == null)
		{
			return;
		}
		Transform panelTrans = mDrag.panel.cachedTransform;
		Vector4 cr = mDrag.panel.clipRange;
		Vector3 offset = panelTrans.InverseTransformPoint(child.position) - new Vector3(cr.x, cr.y, 0f);
		if (mDrag.scale.x == 0f)
		{
			offset.x = 0f;
		}
		if (mDrag.scale.y == 0f)
		{
			offset.y = 0f;
		}
		offset.z = 0f;
		SpringPanel.Begin(mDrag.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
