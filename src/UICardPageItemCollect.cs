using UnityEngine;
using System;

/// <summary>
/// One page of a UICardPage: a row x column grid of UICardPageItem made from the page's item prefab.
/// </summary>
public class UICardPageItemCollect : MonoBehaviour
{
	private int row;
	private int column;
	private Vector2 padding;
	private UICardPageItem[] items = new UICardPageItem[0];

	public void SetRowAndColumn(int row, int column, Vector2 itemPadding)
	{
		this.row = row;
		this.column = column;
		padding = itemPadding;
	}

	/** builds the grid, left to right then top to bottom, centred on this page */
	public void InintCollect(UICardPageItem prefab, UICardPage page)
	{
		items = new UICardPageItem[row * column];
		float left = -(column - 1) * padding.x * 0.5f;
		float top = (row - 1) * padding.y * 0.5f;
		for (int i = 0; i < items.Length; i++)
		{
			UICardPageItem item = NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<UICardPageItem>();
			item.transform.localPosition = new Vector3(left + (i % column) * padding.x, top - (i / column) * padding.y, 0f);
			item.page = page;
			item.SetContent(null, true);
			items[i] = item;
		}
	}

	public void ForEachItems(Action<UICardPageItem> action)
	{
		for (int i = 0; i < items.Length; i++)
		{
			action(items[i]);
		}
	}

	public UICardPageItem SetItemContent(int index, UICardPageItemVO data)
	{
		UICardPageItem item = GetItemByIndex(index);
		if (item != null)
		{
			item.SetContent(data, true);
		}
		return item;
	}

	public UICardPageItem GetItemByIndex(int index)
	{
		return index >= 0 && index < items.Length ? items[index] : null;
	}

	/** the item showing the card whose id is cardId, and its index in this page */
	public UICardPageItem GetItemById(int cardId, out int index)
	{
		for (index = 0; index < items.Length; index++)
		{
			DeckItemVO data = items[index].GetInnerData();
			if (data != null && data.id == cardId)
			{
				return items[index];
			}
		}
		index = -1;
		return null;
	}

	public void Clear()
	{
		ForEachItems(item => item.SetContent(null, true));
	}
}
