/*
 * Builds one CardListItem per DeckItemVO from itemPrefab under the grid and keeps them in the
 * items list, whose order becomes the on-screen order when Reposition renames them. Each item
 * calls back through its picker field into OnItemClicked, OnItemDragStart or OnItemDropped, and
 * the picker re-raises these as its events. The two sort keys persist between calls, so AddCard
 * with resort and a sort selector choice reuse whatever keys were set last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The scrolling card list of the older card screens (deck edit, merge, evolve, sell): one CardListItem per card
/// in a grid, sortable by two DeckItemVO keys; cards leave it by DelCard and come back by AddCard.
/// </summary>
public class CardPicker : MonoBehaviour
{
	public CardListItem itemPrefab;
	public UIGrid grid;
	public UIDraggablePanel dragPanel;
	public DeckTip deckTip;
	public SortSelector sortSelector;

	/** args.data: the clicked CardListItem */
	public event EventHandler<SimpleEventArgs> singleClickHandler;
	/** args.data: List&lt;object&gt; { the CardListItem } */
	public event EventHandler<SimpleEventArgs> dragStartHandler;
	public event EventHandler<SimpleEventArgs> dragDropHandler;

	/// <summary>
	/// The display order; Reposition turns this list order into grid order.
	/// </summary>
	private List<CardListItem> items = new List<CardListItem>();
	/// <summary>
	/// Default order is star descending, then level descending; ReSort overwrites all four keys.
	/// </summary>
	private string sortProp1 = "star";
	private bool sortDesc1 = true;
	private string sortProp2 = "level";
	private bool sortDesc2 = true;

	void Start()
	{
		if (sortSelector != null)
		{
			sortSelector.optionSlectedHandler += OnSortSelected;
		}
	}

	public void UpdateCardList(IEnumerable<DeckItemVO> cards)
	{
		Clear();
		if (cards != null)
		{
			foreach (DeckItemVO vo in cards)
			{
				CreateItem(vo);
			}
		}
		Reposition();
	}

	public void Clear()
	{
		foreach (CardListItem item in items)
		{
			// Deactivated first so it leaves the view at once, because Destroy only removes the
			// object at the end of the frame.
			item.gameObject.SetActive(false);
			Destroy(item.gameObject);
		}
		items.Clear();
	}

	public void AddCard(DeckItemVO vo, bool resort = false)
	{
		if (vo == null)
		{
			return;
		}
		CreateItem(vo);
		if (resort)
		{
			ReSort(sortProp1, sortDesc1, sortProp2, sortDesc2);
		}
		else
		{
			Reposition();
		}
	}

	public void DelCard(CardListItem item)
	{
		// Remove returns false for an item not in the list, so an unknown or already removed item
		// is left alone.
		if (item != null && items.Remove(item))
		{
			item.gameObject.SetActive(false);
			Destroy(item.gameObject);
			Reposition();
		}
	}

	public void ReSort(string prop1, bool desc1, string prop2, bool desc2)
	{
		sortProp1 = prop1;
		sortDesc1 = desc1;
		sortProp2 = prop2;
		sortDesc2 = desc2;
		// List.Sort is not stable, so cards equal on both keys may swap places between sorts.
		items.Sort((a, b) =>
		{
			// A tie on the first key falls back to the second key.
			int result = SortingCard.CompareBy(a.data, b.data, prop1, desc1);
			return result != 0 ? result : SortingCard.CompareBy(a.data, b.data, prop2, desc2);
		});
		Reposition();
	}

	/** scrolls the list so the card at index comes into view */
	public void FocusOnIndex(int index)
	{
		if (dragPanel == null || index < 0 || index >= items.Count)
		{
			return;
		}
		// The first card is brought into view by resetting the panel instead of springing to it.
		if (index == 0)
		{
			dragPanel.ResetPosition();
			return;
		}
		// The item's position in the panel's own space; subtracting it from the panel's
		// localPosition moves that item to the panel origin, e.g. an item at y -300 shifts the
		// panel up by 300.
		Vector3 itemPos = dragPanel.transform.InverseTransformPoint(items[index].transform.position);
		Vector3 target = dragPanel.transform.localPosition - new Vector3(itemPos.x, itemPos.y, 0f);
		SpringPanel.Begin(dragPanel.gameObject, target, 13f);
	}

	/** the item showing the card with this id, brought into view (FTE hints point at it) */
	public GameObject PingItem(int cardId)
	{
		// Only the first item with this card id is found; when none matches, nothing scrolls and
		// null is returned.
		int index = items.FindIndex(item => item.data != null && item.data.id == cardId);
		if (index < 0)
		{
			return null;
		}
		FocusOnIndex(index);
		return items[index].gameObject;
	}

	public void OnItemClicked(CardListItem item)
	{
		if (singleClickHandler != null)
		{
			singleClickHandler(this, new SimpleEventArgs(item));
		}
	}

	public void OnItemDragStart(CardListItem item)
	{
		if (dragStartHandler != null)
		{
			dragStartHandler(this, new SimpleEventArgs(new List<object> { item }));
		}
	}

	public void OnItemDropped(CardListItem item)
	{
		if (dragDropHandler != null)
		{
			dragDropHandler(this, new SimpleEventArgs(new List<object> { item }));
		}
	}

	private void OnSortSelected(object sender, SimpleEventArgs args)
	{
		SortOptionCfg cfg = args.data as SortOptionCfg;
		if (cfg != null)
		{
			// An empty prop falls back to "star", and the current second key is kept as the
			// tie-breaker.
			ReSort(string.IsNullOrEmpty(cfg.prop) ? "star" : cfg.prop, cfg.isDesc, sortProp2, sortDesc2);
		}
	}

	private void CreateItem(DeckItemVO vo)
	{
		// Without a grid the items are parented to the picker itself.
		Transform parent = grid != null ? grid.transform : transform;
		CardListItem item = NGUITools.AddChild(parent.gameObject, itemPrefab.gameObject).GetComponent<CardListItem>();
		item.picker = this;
		// Lets dragging an item scroll the panel; the component is added only when the prefab
		// lacks it.
		if (dragPanel != null && item.GetComponent<UIDragPanelContents>() == null)
		{
			item.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = dragPanel;
		}
		item.SetContent(vo);
		items.Add(item);
	}

	// lays the items out in list order
	private void Reposition()
	{
		for (int i = 0; i < items.Count; i++)
		{
			// Zero-padded names such as "0000", "0001" make the sorted grid's name order match
			// list order up to 9999 items; a fifth digit would break that match.
			items[i].name = i.ToString("D4");
		}
		if (grid != null)
		{
			grid.sorted = true;
			grid.Reposition();
		}
	}
}
