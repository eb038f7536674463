using System.Collections.Generic;
using UnityEngine;

/**
 * The foil screen: pick a card, see the foil materials it needs against those the player has, and foil it
 * (an already foiled card is recast). The result goes to the foil result module.
 */
public class CardFoilView : MonoBehaviour
{
	public UICardPage picker;
	public Card heroCard;
	public UIImageButton EvolveTrigger;
	/** the foil bonus of the picked card */
	public UILabel valueFactorLabel;
	/** use a double item on this foil */
	public UICheckbox checkDoubleItem;
	/** common and rare material: what the player has of what the foil needs */
	public UISlider foilProgress;
	public UISlider foilProgressRare;
	public UILabel foilProgressLabel;
	public UILabel foilProgressRareLabel;
	public CardFoilFTEDialog fteDialog;
	public TopStatusBar TopBarPrefab;

	private TopStatusBar TopBar;
	private DeckItemVO hero;
	/** the picked card as it was when the foil was sent */
	private DeckItemVO savedHero;
	private int commonNeed;
	private int rareNeed;

	void Awake()
	{
		picker.InitDragPage();
		picker.SetHandeler(null, OnCardItemClicked, null, null, null);
		UIEventListener.Get(EvolveTrigger.gameObject).onClick = OnFoilClick;
		if (TopBarPrefab != null)
		{
			TopBar = Instantiate(TopBarPrefab) as TopStatusBar;
			TopBar.transform.parent = transform;
			TopBar.transform.localScale = Vector3.one;
			TopBar.transform.localPosition = Vector3.zero;
		}
	}

	/** lists the player's cards that can be foiled */
	public void SetContent()
	{
		DeckProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
		List<DeckItemVO> cards = new List<DeckItemVO>();
		foreach (DeckItemVO card in deckProxy.getCardAll())
		{
			GDS_CardVO gds = GDSProxy.Instance.gds_GetCard(card.id);
			if (gds != null && gds.canFoil != 0)
			{
				cards.Add(card);
			}
		}
		picker.SetPageContents(cards, 0, UICardPage.ResetRareType.Reset);
		UpdateHero(hero);
		UpdateStatusBar();
	}

	public void SaveContent()
	{
		savedHero = hero == null ? null : new DeckItemVO().CopyFrom(hero);
	}

	public DeckItemVO GetHeroCard()
	{
		return hero;
	}

	/** the foil changed the card's bonus: show the result, then go on with the new card */
	public void OnEvolveFinishedReply(EvolveResultVO result)
	{
		DeckItemVO before = savedHero != null ? savedHero : hero;
		UpdateHero(result.newCard);
		if (before != null)
		{
			ApplicationFacade.Instance.SendNotification("module_foil_result", new DeckItemVO[] { before, null, result.newCard });
		}
	}

	public void UpdateHero(DeckItemVO card)
	{
		hero = card;
		heroCard.gameObject.SetActive(card != null);
		if (card == null)
		{
			valueFactorLabel.text = string.Empty;
			SetProgress(0, 0, 0, 0);
			EvolveTrigger.isEnabled = false;
			return;
		}
		heroCard.SetContent(card, null, false);
		valueFactorLabel.text = card.foilBonus != 0 ? card.foilBonus + "%" : DataStr.getString("foil.status.standard");

		commonNeed = rareNeed = 0;
		GDS_FoilVO cost = GDSProxy.Instance.gds_getFoilVO(card.evolveLevel, card.IsFoil);
		if (cost != null)
		{
			commonNeed = GetStarCost(cost, "CommonStar", card.star);
			rareNeed = GetStarCost(cost, "RareStar", card.star);
		}
		FoilMarksVO marks = GetMarks(card.clan);
		int commonHave = marks != null ? marks.commonItemCount : 0;
		int rareHave = marks == null ? 0 : (card.IsFoil ? marks.recastItemCount : marks.rareItemCount);
		SetProgress(commonHave, commonNeed, rareHave, rareNeed);
		EvolveTrigger.isEnabled = commonHave >= commonNeed && rareHave >= rareNeed;
		checkDoubleItem.gameObject.SetActive(marks != null && marks.doubleItemCount > 0);
	}

	public void UpdateStatusBar()
	{
		if (TopBar != null)
		{
			TopBar.SetStatusValue(EStatusComponentID.ESC_Gold);
			TopBar.SetStatusValue(EStatusComponentID.ESC_CardNum);
		}
	}

	public void ShowFTEDialog(bool show)
	{
		if (show)
		{
			fteDialog.Open(true);
		}
		else
		{
			fteDialog.gameObject.SetActive(false);
		}
	}

	/** back from another module (e.g. the inventory): the player's materials may have changed */
	public void OnMediatorReturn(string moduleName)
	{
		UpdateHero(hero);
		UpdateStatusBar();
	}

	public void Clear()
	{
		UpdateHero(null);
		savedHero = null;
	}

	public void ResetData()
	{
		commonNeed = rareNeed = 0;
		checkDoubleItem.isChecked = false;
	}

	private PageEventHandlerResult OnCardItemClicked(UICardPageItem item)
	{
		UpdateHero(item.GetInnerData());
		return new PageEventHandlerResult(PageEventHandlerResultId.NOTHING);
	}

	private void OnFoilClick(GameObject go)
	{
		if (hero == null)
		{
			return;
		}
		ApplicationFacade.Instance.SendNotification("module_evolve_ac_evolve");
		SaveContent();
		EvolveProxy evolveProxy = ApplicationFacade.Instance.RetrieveProxy("EvolveProxy") as EvolveProxy;
		evolveProxy.FoilCards(hero.gid, new int[] { commonNeed, rareNeed }, checkDoubleItem.isChecked ? 1 : 0);
	}

	private void SetProgress(int commonHave, int commonNeedCount, int rareHave, int rareNeedCount)
	{
		foilProgress.sliderValue = commonNeedCount > 0 ? Mathf.Clamp01((float)commonHave / commonNeedCount) : 0f;
		foilProgressRare.sliderValue = rareNeedCount > 0 ? Mathf.Clamp01((float)rareHave / rareNeedCount) : 0f;
		foilProgressLabel.text = commonHave + "/" + commonNeedCount;
		foilProgressRareLabel.text = rareHave + "/" + rareNeedCount;
	}

	/** the cost field of the star, e.g. CommonStar3 */
	private static int GetStarCost(GDS_FoilVO cost, string prefix, int star)
	{
		System.Reflection.FieldInfo field = typeof(GDS_FoilVO).GetField(prefix + star);
		return field != null ? (int)field.GetValue(cost) : 0;
	}

	private static FoilMarksVO GetMarks(int clan)
	{
		PlayerInfoProxy proxy = PlayerInfoProxy.Instance();
		if (proxy == null || proxy.data == null || proxy.data.foilItems == null)
		{
			return null;
		}
		foreach (FoilMarksVO marks in proxy.data.foilItems)
		{
			if (marks.clan == clan)
			{
				return marks;
			}
		}
		return null;
	}
}
