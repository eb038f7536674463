/*
 * Instantiates count card objects under this page in a four-column grid and routes their clicks to
 * CardItemClick. Callers then fill a card by index or switch every card's cost icon.
 */
using UnityEngine;
using System;

/**
 * One page of the prayer card list: it builds its cards from a prefab and fills them.
 */
public class PrayerCardCollector : MonoBehaviour
{
	private const int COLUMNS = 4;
	private const float CELL_WIDTH = 140f;
	private const float CELL_HEIGHT = 180f;

	/** called with the clicked card's object */
	public Action<GameObject> CardItemClick;

	private PrayerCard[] cards;

	public void Init(GameObject cardPrefab, int count)
	{
		cards = new PrayerCard[count];
		for (int i = 0; i < count; i++)
		{
			GameObject go = GameObject.Instantiate(cardPrefab) as GameObject;
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			// The layout fills rows first: card 5 sits in column 1, row 1, at (140, -180).
			go.transform.localPosition = new Vector3((i % COLUMNS) * CELL_WIDTH, -(i / COLUMNS) * CELL_HEIGHT, 0);
			UIEventListener.Get(go).onClick = OnCardClick;
			cards[i] = go.GetComponent<PrayerCard>();
		}
	}

	public void SetContent(int index, PrayCardItemVo vo)
	{
		// Out-of-range indexes, and calls made before Init, are ignored.
		if (cards != null && index >= 0 && index < cards.Length)
		{
			cards[index].SetContent(vo);
		}
	}

	public void SetItemCostId(bool isCandle)
	{
		if (cards == null)
		{
			return;
		}
		foreach (PrayerCard card in cards)
		{
			card.SetItemCostId(isCandle);
		}
	}

	private void OnCardClick(GameObject go)
	{
		if (CardItemClick != null)
		{
			CardItemClick(go);
		}
	}
}
