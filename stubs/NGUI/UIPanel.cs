// Stand-in for NGUI's UIPanel and UIDrawCall: a panel groups the widgets under it, with an alpha and a clipping rectangle used to keep content in view.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	Transform mTrans;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/** The clipped area in the panel's space: centre x, y and size z (width), w (height). */
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	/** The nearest panel at or above a transform; when there is none and createIfMissing, one is added to the top object. */
	public static UIPanel Find(Transform trans, bool createIfMissing)
	{
		UIPanel p = trans != null ? trans.GetComponentInParent<UIPanel>() : null;
		if (p == null && createIfMissing && trans != null)
		{
			p = trans.root.gameObject.AddComponent<UIPanel>();
		}
		return p;
	}

	/** The visible area in the panel's space: the clip rectangle, or the screen when not clipping. */
	internal Vector4 finalClipRegion
	{
		get
		{
			if (mClipping != UIDrawCall.Clipping.None)
			{
				return mClipRange;
			}
			return new Vector4(0f, 0f, UIRoot.screenWidth, UIRoot.screenHeight);
		}
	}

	/** How far content spanning min..max (panel space) must move to fill the visible area, or to lie inside it when smaller. */
	internal Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 area = finalClipRegion;
		float x = Constrain(min.x, max.x, area.x - area.z * 0.5f, area.x + area.z * 0.5f, false);
		float y = Constrain(min.y, max.y, area.y - area.w * 0.5f, area.y + area.w * 0.5f, true);
		return new Vector3(x, y, 0f);
	}

	static float Constrain(float min, float max, float areaMin, float areaMax, bool topFirst)
	{
		if (max - min > areaMax - areaMin)
		{
			if (topFirst)
			{
				return max < areaMax ? areaMax - max : (min > areaMin ? areaMin - min : 0f);
			}
			return min > areaMin ? areaMin - min : (max < areaMax ? areaMax - max : 0f);
		}
		if (topFirst)
		{
			return max > areaMax ? areaMax - max : (min < areaMin ? areaMin - min : 0f);
		}
		return min < areaMin ? areaMin - min : (max > areaMax ? areaMax - max : 0f);
	}

	/** Moves a target (whose bounds are given in this panel's space) so that it stays within the visible area; true if it had to move. */
	public bool ConstrainTargetToBounds(Transform target, ref Bounds targetBounds, bool immediate)
	{
		Vector3 offset = CalculateConstrainOffset(targetBounds.min, targetBounds.max);
		if (offset.sqrMagnitude <= 0f)
		{
			return false;
		}
		if (immediate)
		{
			target.localPosition += offset;
			targetBounds.center += offset;
			foreach (SpringPosition sp in target.GetComponents<SpringPosition>())
			{
				sp.enabled = false;
			}
		}
		else
		{
			SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
		}
		return true;
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip
	}
}
