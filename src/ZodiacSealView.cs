/*
 * Shows one seal card and the cards that break it. The seal card is grayed while sealed, and its
 * back light and the challenge object follow the status. Each desealer card is shown at max level
 * and grayed until it is obtained. Clicking a desealer card collects its evolution chain and opens
 * the detail view with it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZodiacSealView:MonoBehaviour
{
	[SerializeField]
	public SealNode seal;
	[SerializeField] 
	public SealNode[] deseals;
	[SerializeField] 
	public GameObject objChallenge;
	[SerializeField] 
	public ZodiacSealDetail sealDetail;
	ZodiacSealVO mData = null;

	[Serializable]
	public class SealNode
	{
		public Card card;
		public GameObject objLinkLight;
		public GameObject objBackLight;
	}

	/// <summary>
	/// Only as many desealers as both arrays hold are shown, and slots beyond that keep their
	/// earlier content. If the seal lookup fails, the seal card is left unchanged.
	/// </summary>
	public void SetContent(ZodiacSealVO vo)
	{
		mData = vo;
		DeckItemVO vo2 = GDSProxy.Instance.gds_GetDeckItemVO (vo.seal);
		if (vo2 != null) {
			seal.card.TouchToOpenCardProfile = true;
			seal.card.IsGrayCard = vo.status == ZodiacSealStatus.Seal;
			seal.card.SetContent(vo2);
			seal.objBackLight.SetActive(vo.status != ZodiacSealStatus.Seal);
			objChallenge.SetActive(vo.status == ZodiacSealStatus.Unseal);
		}

		for (int i = 0; i < vo.desealer.Length && i < deseals.Length; i++) {			
			DeckItemVO vo3 = GDSProxy.Instance.gds_GetDeckItemVO (vo.desealer [i].id);
			if (vo3 != null) {
				// Forces the level to max, then recomputes HP and ATK for that level before
				// display.
				vo3.level = vo3.maxLevel;
				GDSProxy.Instance._Update_HP_ATK (vo3);
				deseals [i].card.IsGrayCard = vo.desealer [i].got == 0;
				deseals [i].card.clickHandler += OnClickDesealCard;

				deseals [i].card.SetContent (vo3);
				deseals [i].objLinkLight.SetActive (vo.desealer [i].got != 0);
				deseals [i].objBackLight.SetActive (vo.desealer [i].got != 0);
			}
		}
	}

	void OnClickDesealCard(object sender, SimpleEventArgs args)
	{
		DeckItemVO card = args.data as DeckItemVO;
		if (card == null)
			return;

		GDS_CardVO cardVO = GDSProxy.Instance.gds_GetCard(card.baseId);
		if (cardVO == null)
			return;

		// Follows nextEvolve links from the clicked card's base id until a lookup returns null.
		// Example: base A evolving to B, then to C, gives the list [A, B, C].
		List<DeckItemVO> temp = new List<DeckItemVO>();
		temp.Add(cardVO.ToDeckItemVO());
		while (cardVO != null) {
			cardVO = GDSProxy.Instance.gds_GetCard(cardVO.nextEvolve);
			if (cardVO != null)
				temp.Add(cardVO.ToDeckItemVO());
		}

		sealDetail.SetContent(temp);
		sealDetail.gameObject.SetActive(true);
	}

	void OnClickBattleBtn(GameObject sender)
	{
		ZodiacProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ZodiacProxy") as ZodiacProxy;
		// Requests versus info for the seal data stored by the last SetContent.
		proxy.GetVSInfo(new object[]{mData});
	}

	void OnClickHomeBtn(GameObject sender)
	{
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
}
