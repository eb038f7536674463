using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * Lets the player pick cards from a list (the cards to keep when migrating to another server), at most
 * selectLimit of them: a tap on a card picks it or puts it back. The confirm button gives SelectedCards
 * the ids of the cards picked.
 */
public class MulitCardSelectView : MonoBehaviour
{
	public event Action<int[]> SelectedCards;

	public UIGrid grid;
	public Card cardPrefab;
	/** picked of selectLimit */
	public UILabel countLabel;
	public GameObject confirmButton;

	private List<DeckItemVO> cards = new List<DeckItemVO>();
	private List<Card> items = new List<Card>();
	private List<int> picked = new List<int>();
	private int selectLimit;

	void Awake()
	{
		UIEventListener.Get(confirmButton).onClick = go =>
		{
			if (SelectedCards != null)
			{
				SelectedCards(picked.ToArray());
			}
		};
	}

	/** the cards to pick from */
	public void setCardList(List<DeckItemVO> list)
	{
		cards = list ?? new List<DeckItemVO>();
		ClearItems();
		foreach (DeckItemVO card in cards)
		{
			Card item = NGUITools.AddChild(grid.gameObject, cardPrefab.gameObject).GetComponent<Card>();
			item.SetContent(card);
			int id = card.id;
			UIEventListener.Get(item.gameObject).onClick = go => Pick(id, item);
			items.Add(item);
		}
		grid.Reposition();
		ShowCount();
	}

	/** the cards to pick from; at most selectLimit can be picked */
	public void SetContent(List<DeckItemVO> list, int selectLimit)
	{
		this.selectLimit = selectLimit;
		setCardList(list);
	}

	/** drops the cards and the limit */
	public void ResetData()
	{
		cards = new List<DeckItemVO>();
		selectLimit = 0;
		ClearItems();
	}

	void Pick(int id, Card item)
	{
		if (picked.Contains(id))
		{
			picked.Remove(id);
		}
		else if (picked.Count < selectLimit)
		{
			picked.Add(id);
		}
		item.SetAlpha(picked.Contains(id) ? 1f : 0.5f);
		ShowCount();
	}

	void ShowCount()
	{
		countLabel.text = picked.Count + " / " + selectLimit;
	}

	void ClearItems()
	{
		foreach (Card item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		picked.Clear();
	}
}
