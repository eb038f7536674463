using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * Lets the player pick cards from a list (the cards to keep when migrating to another server), at most
 * selectLimit of them: one checkbox a card, the count picked, and an OK button that hands SelectedCards
 * the ids of the cards picked.
 */
public class MulitCardSelectView : MonoBehaviour
{
	public event Action<int[]> SelectedCards;

	/** one a card: its name in a label of it */
	public UICheckbox itemTemplate;
	public UIGrid grid;
	/** picked / limit */
	public UILabel lb_count;
	public GameObject btn_ok;

	private List<DeckItemVO> cards = new List<DeckItemVO>();
	private int selectLimit;
	private readonly List<UICheckbox> items = new List<UICheckbox>();
	private readonly List<int> picked = new List<int>();

	void Awake()
	{
		itemTemplate.gameObject.SetActive(false);
		UIEventListener.Get(btn_ok).onClick = go => OnConfirm();
	}

	/** the cards to pick from */
	public void setCardList(List<DeckItemVO> list)
	{
		cards = list ?? new List<DeckItemVO>();
		foreach (UICheckbox old in items)
		{
			Destroy(old.gameObject);
		}
		items.Clear();
		picked.Clear();
		foreach (DeckItemVO card in cards)
		{
			int id = card.gid;
			UICheckbox item = Instantiate(itemTemplate) as UICheckbox;
			item.transform.parent = grid.transform;
			item.startsChecked = false;
			item.isChecked = false;
			item.GetComponentInChildren<UILabel>().text = card.name;
			item.gameObject.SetActive(true);
			item.onStateChange = state => OnPick(id, item, state);
			items.Add(item);
		}
		grid.repositionNow = true;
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
		setCardList(null);
		selectLimit = 0;
	}

	private void OnPick(int id, UICheckbox item, bool state)
	{
		picked.Remove(id);
		if (state && selectLimit > 0 && picked.Count >= selectLimit)
		{
			item.isChecked = false;
			return;
		}
		if (state)
		{
			picked.Add(id);
		}
		ShowCount();
	}

	private void ShowCount()
	{
		lb_count.text = picked.Count + "/" + selectLimit;
	}

	private void OnConfirm()
	{
		if (SelectedCards != null)
		{
			SelectedCards(picked.ToArray());
		}
	}
}
