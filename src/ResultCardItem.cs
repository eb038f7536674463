/*
 * Shows one source card in a result: its level, its bonus HP and ATK with no decimals, and an
 * enhancement rate of +10% at max level or +5% below it.
 */
using UnityEngine;
using System;
using PrivetorLab.Core;

public class ResultCardItem : MonoBehaviour {
	public EXT_UITexture ext_img;
	public UILabel l_lv;
	public UILabel l_rate;
	public UILabel l_hp;
	public UILabel l_atk;
	
	public Card cardObj;
	public Card cardPrefab;

	public GameObject go_card;
	
	void Awake() {
		cardObj 					= UnityEngine.Object.Instantiate(cardPrefab) as Card;
		cardObj.transform.parent 	= go_card.transform;
		// A z of -1 places the card in front of its container.
		cardObj.transform.localPosition = new Vector3(0, 0, -1);
		cardObj.transform.localScale 	= new Vector3(1, 1, 1);
	}
	
	public void SetContent(DeckItemVO vo){
		// A level equal to or above maxLevel counts as max, so level 50 of 50 shows +10%.
		if(vo.level >= vo.maxLevel) { // max level of enhancement rate
			l_rate.text = "+10%";
		} else {
			l_rate.text = "+5%";
		}
		
		l_lv.text = DataStr.getString("upgrade.Result.LV", vo.level);
		l_hp.text = vo.getBonusHP().ToString("f0");
		l_atk.text = vo.getBonusATK().ToString("f0");
		
		cardObj.SetContent(vo, null, false, false, null);
	}
}
