/*
 * Rebuilds the whole summary on each SetContent. It sets the title, destroys the card items of the
 * last call, clones the hidden prefab once per drop card into the grid, and writes one line per
 * item into the items label. The cards list tracks the clones so the next call can remove them.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * What a gacha (or a feature's drop) gave: the title, the cards (a card opens the card browser) and the items.
 */
public class GachaSummaryView : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel itemsLabel;
	public UIGrid cardGrid;
	public GachaSummaryCardItem cardPrefab;

	private List<GachaSummaryCardItem> cards = new List<GachaSummaryCardItem>();

	void Awake()
	{
		// The template stays hidden, and each clone is activated after it is added.
		cardPrefab.gameObject.SetActive(false);
	}

	public void SetContent(GachaResultVO vo)
	{
		titleLabel.text = vo.gachaTopMessage;
		foreach (GachaSummaryCardItem card in cards)
		{
			Destroy(card.gameObject);
		}
		cards.Clear();
		string items = string.Empty;
		if (vo.drop != null)
		{
			if (vo.drop.cardList != null)
			{
				foreach (DeckItemVO cardVO in vo.drop.cardList)
				{
					GachaSummaryCardItem card = NGUITools.AddChild(cardGrid.gameObject, cardPrefab.gameObject).GetComponent<GachaSummaryCardItem>();
					card.gameObject.SetActive(true);
					card.SetContent(cardVO);
					cards.Add(card);
				}
			}
			if (vo.drop.itemList != null)
			{
				foreach (KeyValuePair<string, int> item in vo.drop.itemList)
				{
					// For example, items A (3) and B (1) give "A x3\nB x1\n"; the last newline is
					// trimmed below.
					items += DataStr.getString("item.name." + item.Key) + " x" + item.Value + "\n";
				}
			}
		}
		// The grid lays its children out again after clones are removed or added.
		cardGrid.repositionNow = true;
		itemsLabel.text = items.TrimEnd('\n');
	}
}
