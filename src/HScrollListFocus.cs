using System.Collections.Generic;
using UnityEngine;

/**
 * A horizontal row of items that slides so that the focused one comes to its centre.
 */
public class HScrollListFocus : MonoBehaviour
{
	public float itemSpace = 200f;
	/** how fast the row slides to the focused item */
	public float speed = 8f;
	/** set to put the items in their places again on the next frame */
	public bool repositionNow;

	public List<GameObject> itemsList = new List<GameObject>();

	private int mFocusIndex;

	/** the item the row slides to and keeps in the centre */
	public int focusIndexAlways
	{
		get { return mFocusIndex; }
		set { mFocusIndex = Mathf.Clamp(value, 0, Mathf.Max(0, itemsList.Count - 1)); }
	}

	/** true when the row has come to rest on the focused item */
	public bool isFocusInAlways
	{
		get { return Mathf.Abs(transform.localPosition.x - TargetX()) < 1f; }
	}

	public void AddItem(GameObject item)
	{
		Transform t = item.transform;
		t.parent = transform;
		t.localScale = Vector3.one;
		itemsList.Add(item);
		repositionNow = true;
	}

	public void RemoveItemAt(int index, bool destroy)
	{
		GameObject item = itemsList[index];
		itemsList.RemoveAt(index);
		if (destroy && item != null)
		{
			Destroy(item);
		}
		focusIndexAlways = mFocusIndex;
		repositionNow = true;
	}

	/** Back to the first item, at once. */
	public void ResetFocus()
	{
		mFocusIndex = 0;
		Vector3 pos = transform.localPosition;
		pos.x = 0f;
		transform.localPosition = pos;
	}

	private float TargetX()
	{
		return -mFocusIndex * itemSpace;
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			for (int i = 0; i < itemsList.Count; i++)
			{
				itemsList[i].transform.localPosition = new Vector3(i * itemSpace, 0f, 0f);
			}
		}
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Lerp(pos.x, TargetX(), Mathf.Clamp01(Time.deltaTime * speed));
		transform.localPosition = pos;
	}
}
