using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * Lets the player pick cards from a list (the cards to keep when migrating to another server), at most
 * selectLimit of them. SelectedCards gets the ids of the cards picked.
 */
public class MulitCardSelectView : MonoBehaviour
{
	public event Action<int[]> SelectedCards;

	private List<DeckItemVO> cards = new List<DeckItemVO>();
	private int selectLimit;

	/** the cards to pick from */
	public void setCardList(List<DeckItemVO> list)
	{
		cards = list ?? new List<DeckItemVO>();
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
	}
}
