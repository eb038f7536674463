/*
 * Result screen for evolving or recasting a card. It shows the two source cards, the new card, and
 * the stats before and after, plus the change in foil bonus for foil recasts. A card created in
 * Awake forwards clicks as a detail action carrying the new card, and clicking the view itself
 * sends a close action.
 */
using UnityEngine;
using System;
using PrivetorLab.Core;

public class EvolveResultView : MonoBehaviour {
	public const string AC_CLOSE = "close";
	public const string AC_DETAIL = "detail";
	
	public IActionHandler actionHandler;
	
	public ResultCardItem citem1;
	public ResultCardItem citem2;
	
	public UILabel bl_hp;
	public UILabel bl_atk;
	
	public UILabel l_statFrom;
	public UILabel l_statTo;
	
	public UILabel br_hp;
	public UILabel br_atk;
	
	public DUILocalize title;
	
	public Card cardPrefab;
	
	public GameObject go_card;
	private Card cardObj;
	
	protected DeckItemVO newVO;
	
	void Awake() {
		// The card exists from Awake onward, so showCards can be used even before Start attaches
		// the click handler.
		cardObj 					= UnityEngine.Object.Instantiate(cardPrefab) as Card;
		cardObj.transform.parent 	= go_card.transform;
		cardObj.transform.localPosition = Vector3.zero;
		cardObj.transform.localScale	= Vector3.one;
	}
	
	void Start () {
		cardObj.clickHandler += OnCardClick;
	}
	
	public void showCards(DeckItemVO vo1, DeckItemVO vo2, DeckItemVO newvo, string titleKey = "", bool isFoil = false) {
		newVO = newvo;

		if (citem1 != null) {
			citem1.SetContent(vo1);
		}

		if (citem2 != null) {
			citem2.SetContent(vo2);
		}
		
		cardObj.SetContent(newvo, null, false, false, null);
		
		// The "before" value for a foil recast is the first card's HP as it stands. Otherwise it
		// is the new HP minus both sources' bonus HP: with new HP 500 and bonuses of 40 and 60 the
		// label shows 400. The "[-]" closes any color markup.
		bl_hp.text = (isFoil ? vo1.HP : (newvo.HP - vo1.getBonusHP() - vo2.getBonusHP())).ToString("f0") + "[-]"; // recover defalut with "[-]"
		bl_atk.text = (isFoil ? vo1.ATK : (newvo.ATK - vo1.getBonusATK() - vo2.getBonusATK())).ToString("f0") + "[-]"; // recover defalut with "[-]"
		br_hp.text = newvo.HP.ToString();
		br_atk.text = newvo.ATK.ToString();

		// The "from" label shows the old foil bonus as a percentage, or the standard-status text
		// when the bonus is zero.
		if (l_statFrom != null && isFoil) {
			l_statFrom.text = vo1.foilBonus != 0
				? (vo1.foilBonus.ToString() + "%")
				: DataStr.getString("foil.status.standard");
		}

		if (l_statTo != null && isFoil) {
			// If the old card had no foil bonus, the "to" label shows the foil name plus the new
			// bonus, such as "+15%". Otherwise it shows just the new percentage, and the title
			// switches to the recast-result key.
			l_statTo.text = vo1.foilBonus != 0
				? (newvo.foilBonus.ToString() + "%")
				: (DataStr.getString("foil.foil.name") + "+" + newvo.foilBonus.ToString() + "%");

			if (vo1.foilBonus != 0) {
				titleKey = "foil.foil.recastResult";
			}
		}
		
		// An empty key leaves the title unchanged.
		if (title != null && !string.IsNullOrEmpty(titleKey)) {
			title.SetKey(titleKey);
		}
	}
	
	protected void OnClick () {
		if (actionHandler != null) {
			actionHandler.handleAction(AC_CLOSE, null, this);
		}
	}
	
	protected void onCardDetail () {
		if (actionHandler != null) {
			// Sends the new card so the handler can open its details.
			actionHandler.handleAction(AC_DETAIL, newVO, this);
		}
	}
	
	public void OnCardClick(object sender, SimpleEventArgs args) {
		onCardDetail();
	}
	
	public void OnHomeClick() {
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
}
