using System.Collections.Generic;
using UnityEngine;

/**
 * A row of items that slides so that the focused one comes to its centre.
 */
public class CircleScrollList : MonoBehaviour
{
	public float itemSpace = 200f;
	/** how fast the row slides to the focused item */
	public float speed = 8f;

	public List<GameObject> itemsList = new List<GameObject>();

	private int mFocusIndex;

	/** the item the row slides to */
	public int focusIndex
	{
		get { return mFocusIndex; }
		set { mFocusIndex = Mathf.Clamp(value, 0, Mathf.Max(0, itemsList.Count - 1)); }
	}

	/** true when the row has come to rest on the focused item */
	public bool isFocus
	{
		get { return Mathf.Abs(transform.localPosition.x - TargetX()) < 1f; }
	}

	public void AddItem(GameObject item)
	{
		Transform t = item.transform;
		t.parent = transform;
		t.localScale = Vector3.one;
		itemsList.Add(item);
		Layout();
	}

	public void RemoveAt(int index)
	{
		GameObject item = itemsList[index];
		itemsList.RemoveAt(index);
		if (item != null)
		{
			Destroy(item);
		}
		focusIndex = mFocusIndex;
		Layout();
	}

	/** Puts the items side by side. */
	public void Layout()
	{
		for (int i = 0; i < itemsList.Count; i++)
		{
			itemsList[i].transform.localPosition = new Vector3(i * itemSpace, 0f, 0f);
		}
	}

	private float TargetX()
	{
		return -mFocusIndex * itemSpace;
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Lerp(pos.x, TargetX(), Mathf.Clamp01(Time.deltaTime * speed));
		transform.localPosition = pos;
	}
}
