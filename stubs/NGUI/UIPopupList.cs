// Stand-in for NGUI's UIPopupList: a drop-down of strings; opening it makes one clickable label per item beside it, and choosing one sets the selection, telling onSelectionChange and the event receiver.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	/** The list whose selection is being told. */
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public UILabel textLabel;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public OnSelectionChange onSelectionChange;

	const float ItemHeight = 30f;

	[SerializeField] string mSelectedItem;
	GameObject mChild;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
			{
				return;
			}
			mSelectedItem = value;
			if (textLabel != null)
			{
				textLabel.text = value;
			}
			UIPopupList previous = current;
			current = this;
			if (onSelectionChange != null)
			{
				onSelectionChange(value);
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
			}
			current = previous;
		}
	}

	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
		{
			selection = items[0];
		}
		else if (textLabel != null && mSelectedItem != null)
		{
			textLabel.text = mSelectedItem;
		}
	}

	/** Opens the drop-down, or closes it when open. */
	public void OnClick()
	{
		if (!enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		if (mChild != null)
		{
			Close();
			return;
		}
		Transform parent = transform.parent != null ? transform.parent : transform;
		mChild = NGUITools.AddChild(parent.gameObject);
		mChild.name = "Drop-down List";
		mChild.transform.localPosition = transform.localPosition;
		for (int i = 0; i < items.Count; i++)
		{
			GameObject item = NGUITools.AddChild(mChild);
			item.name = items[i];
			item.transform.localPosition = new Vector3(0f, -(i + 1) * ItemHeight, 0f);
			item.AddComponent<UILabel>().text = items[i];
			string chosen = items[i];
			UIEventListener.Get(item).onClick = go =>
			{
				selection = chosen;
				Close();
			};
		}
	}

	/** Closes the drop-down when the list loses the focus. */
	public void OnSelect(bool isSelected)
	{
		if (!isSelected)
		{
			Close();
		}
	}

	void Close()
	{
		if (mChild != null)
		{
			GameObject child = mChild;
			mChild = null;
			Destroy(child);
		}
	}

	void OnDisable()
	{
		Close();
	}
}
