using UnityEngine;

[AddComponentMenu("NGUI/Interaction/CenterOnChildrenEx")]
public class UICenterOnChildEx : MonoBehaviour
{
	/// <summary>
	/// Used only with seven or more children: indices below startSkip and the last endSkip children
	/// are never centered.
	/// </summary>
	public int startSkip;
	public int endSkip;
	/// <summary>
	/// Spring strength when the scroll view is not being dragged.
	/// </summary>

	public float springStrength = 8f;

	/// <summary>
	/// Callback to be triggered when the centering operation completes.
	/// </summary>

	public SpringPanel.OnFinished onFinished;

	UIDraggablePanel mDrag;
	GameObject mCenteredObject;

	/// <summary>
	/// Currently centered object.
	/// </summary>

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>
	/// Recenter the draggable list on the center-most child.
	/// </summary>

	void OnEnable() { Recenter(); }

	/// <summary>
	/// Recenter the draggable list on the center-most child.
	/// </summary>

	void OnDragFinished()
	{
		if (enabled) Recenter();
	}

    public void Recenter()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

			if (mDrag == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
				// While disabled, the component ignores OnDragFinished; enabling it again runs
				// Recenter and retries the parent search.
				enabled = false;
				return;
			}
            
			// Draggable panel should be using this script for it to work right
			mDrag.onDragFinished = OnDragFinished;
           
			// Like the panel hook above, these assignments replace any onDragFinished already set
			// on the scroll bars.
			if (mDrag.horizontalScrollBar != null) mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
			if (mDrag.verticalScrollBar != null) mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
		}

		// If there is no clipping panel to be used for centering, we have nothing to do
		if (mDrag.panel == null) return;

		// Calculate the panel's center in world coordinates
		Vector4 cr = mDrag.panel.clipRange;
		Transform myTrans = mDrag.panel.cachedTransform;
		Vector3 panelCenter = myTrans.localPosition;
		panelCenter.x += cr.x;
		panelCenter.y += cr.y;
		// clipRange x and y offset the clip centre from the panel's local position, so the sum is
		// in the parent's space and is converted from there.
		panelCenter = myTrans.parent.TransformPoint(panelCenter);

		// Offset this value by the momentum
		Vector3 offset = panelCenter - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
		// The momentum only biases which child is picked, and is then cleared.
		mDrag.currentMomentum = Vector3.zero;

		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = transform;
        
		// Determine the closest child
		if (trans.childCount == 0)
		{
			closest = null;
		}
        else if(trans.childCount < 7){
            //  被长度小于7的数量的条目容器会自动修改位置到正确的位置,所以弄一个虚假东西来滚动屏幕,随便无所谓, 这里同时为数字的单位日期做相对中央列表的偏移
            closest = trans.GetChild(Mathf.CeilToInt(trans.childCount / 2));
        }
        else
        {
			// Squared distances keep the ordering without a square root; the first child found
			// wins a tie.
			for(int i=startSkip, imax=trans.childCount; i<imax-endSkip; ++i)
			{
				Transform child = trans.GetChild(i);
                
				float sqrDist = Vector3.SqrMagnitude(child.position - offset);
				if (sqrDist < min)
				{
					min = sqrDist;
					closest = child;
                 
				}
			}
		}
       
        if (closest != null )
		{
            Debug.LogError("Center:" + closest.name);

			mCenteredObject = closest.gameObject;

            float itemWidth = NGUIMath.CalculateRelativeWidgetBounds(trans.GetChild(0).transform).size.x;//需要容器的第一个条目大小和其他都要相同否则就不可预知了

			// Figure out the difference between the chosen child and the panel's center in local coordinates
			Vector3 cp = myTrans.InverseTransformPoint(closest.position);
			Vector3 cc = myTrans.InverseTransformPoint(panelCenter);//相对坐标系下的panelCenter,是相对于panel而不是相对于panel的父级节点的
          
			Vector3 localOffset = cp - cc;
            
            // With fewer than 7 children the pick is child childCount / 2 in integer division (6
            // gives index 3, 5 gives 2), so an even count is shifted back half an item width on x.
            if (trans.childCount < 7 && trans.childCount % 2 == 0)
            {
                localOffset = localOffset - new Vector3(itemWidth/2, 0, 0);
            }

            // Offset the value by the scale
            if (mDrag.scale.x == 0f) localOffset.x = 0f;
			if (mDrag.scale.y == 0f) localOffset.y = 0f;
			if (mDrag.scale.z == 0f) localOffset.z = 0f;

			// Spring the panel to this calculated position
			// 相对本身localPos以（相对自身的平移位移）为平移向量，平移到目标位置
			SpringPanel.Begin(mDrag.gameObject, myTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
		}
		else mCenteredObject = null;
	}
}
