/*
 * AddItem reparents each new item under this object and stacks it below the last one, measured by
 * its widget bounds. RemoveAll destroys them all. Both reset the drag panel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 纵向滚动列表: 子项依次排列在拖动面板内
/// </summary>
public class DScrollList : MonoBehaviour
{
	public UIDraggablePanel dragPanel;
	public float itemSpace;

	private List<GameObject> items = new List<GameObject>();

	public void AddItem(GameObject item)
	{
		Transform t = item.transform;
		t.parent = transform;
		t.localScale = Vector3.one;
		float y = 0f;
		if (items.Count > 0)
		{
			GameObject last = items[items.Count - 1];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(last.transform);
			// For example, with the last item at y = -120, a height of 80 and an itemSpace of 10,
			// the new item goes to -210. The first item goes at 0.
			y = last.transform.localPosition.y - b.size.y - itemSpace;
		}
		t.localPosition = new Vector3(0f, y, 0f);
		items.Add(item);
		if (dragPanel != null)
		{
			dragPanel.ResetPosition();
		}
	}

	public void RemoveAll()
	{
		foreach (GameObject item in items)
		{
			// Items already destroyed elsewhere are skipped.
			if (item != null)
			{
				Destroy(item);
			}
		}
		items.Clear();
		if (dragPanel != null)
		{
			dragPanel.ResetPosition();
		}
	}
}
