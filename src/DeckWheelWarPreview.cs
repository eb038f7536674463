/*
 * Shows a read-only preview of wheel-war decks, where each group holds up to three parties of four
 * cards, with combos and a rank label per group. Awake builds four non-draggable cards under each
 * grid and stores them in one flat array. SetContent splits each group's cards into parties of
 * four. SetParty fills the matching cards and combo table, and SetContent then sets one rank label
 * per group. The last data passed in is kept, so the preview redraws each time it is enabled
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckWheelWarPreview : MonoBehaviour
{
	public StorageItem_Card cardPrefab;
	public UIGrid[] cardGrids;
	public ComboTableView[] comboTable;
	public UILabel[] labelRanks;
	/// <summary>
	/// Flat slot array: grid i owns entries i*4 to i*4+3, so 36 entries cover up to nine grids,
	/// which is three groups of three parties.
	/// </summary>
	private StorageItem_Card[] allCards = new StorageItem_Card[36];

	void Awake ()
	{
		for (int i = 0; i < cardGrids.Length; i ++)
		{
			for (int j = 0; j < 4; j ++)
			{
				StorageItem_Card card = Instantiate(cardPrefab) as StorageItem_Card;
				card.transform.parent = cardGrids[i].transform;
				card.transform.localPosition = Vector3.zero;
				card.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
				card.enableDrag = false;
				allCards[i * 4 + j] = card;
			}
			cardGrids[i].Reposition();
		}
		for (int i = 0; i < comboTable.Length; i ++)
		{
			comboTable[i].singleClickHandler += OnClickCombo;
		}
	}

	void Start ()
	{
		for (int i = 0; i < comboTable.Length; i ++)
		{
			List<ComboItemView> items = comboTable[i].items;
			for (int j = 0; j < items.Count; j ++)
			{
				items[j].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			}
		}
	}

	private DeckItemVO[][] data;
	void OnEnable ()
	{
		// Redraws from the last SetContent call. Before any call has been made, nothing is drawn.
		if (data != null) SetContent(data);
	}

	public void SetContent (DeckItemVO[][] items)
	{
		data = items;
		List<DeckItemVO> thisparty = new List<DeckItemVO>();
		for (int j = 0; j < items.Length; j ++)
		{
			for (int k = 0; k < items[j].Length; k ++)
			{
				thisparty.Add(items[j][k]);
				// A party is sent once four cards have gathered. Because k is the index of the
				// fourth card, k/4 gives the party number: k=3 gives 0, k=7 gives 1, k=11 gives 2.
				if (thisparty.Count >= 4)
				{
					int party = k / 4;
					SetParty(j, party, thisparty);
					thisparty.Clear();
				}
			}
		}

		DeckProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
		for (int i = 0; i < labelRanks.Length; i ++)
		{
			if (i >= items.Length)
			{
				labelRanks[i].text = string.Empty;
				continue;
			}
			
			// A group whose entries are all null gets an empty rank label instead of a computed
			// rank.
			bool allEmpty = true;
			for (int j = 0; j < items[i].Length; j ++)
			{
				if (items[i][j] != null)
				{
					allEmpty = false;
					break;
				}
			}
			if (allEmpty)
				labelRanks[i].text = string.Empty;
			else
				labelRanks[i].text = DeckRankUtil.GetDeckRank(
					deckProxy.GetDeckRank(new List<DeckItemVO>(items[i]))
				);
		}
	}

	private void SetParty (int group, int party, List<DeckItemVO> decks)
	{
		for (int i = 0; i < decks.Count; i ++)
		{
			// Example: group 1, party 2, card 3 gives 12+8+3 = 23, which is grid 5 (1*3+2), card
			// 3. Indexes past the array are skipped.
			int index = group * 12 + party * 4 + i;
			if (index < allCards.Length)
				allCards[index].SetContent(decks[i], null);
		}
		int index2 = group * 3 + party;
		if (index2 < comboTable.Length)
		{
			DeckProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
			comboTable[index2].SetContent(deckProxy.CaculateCombos(decks, 2), false);
		}
	}

	void OnClickClose (GameObject go)
	{
		gameObject.SetActive(false);
	}

	void OnClickCombo (object sender, SimpleEventArgs args)
	{
		// Clicks on an empty combo cell have no data and send nothing.
		ComboItemView view = args.data as ComboItemView;
		if (view.data != null)
		{
			ApplicationFacade.Instance.SendNotification("menu_option_deck_editor_show_combo", view.data);
		}
	}
}
