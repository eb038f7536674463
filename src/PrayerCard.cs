using UnityEngine;

/**
 * One card one may pray for, in a page of the prayer list.
 */
public class PrayerCard : MonoBehaviour
{
	public Card card;
	public UILabel lab_cost;
	/** cost shown in candles, else in the other prayer item */
	public GameObject go_candleIcon;
	public GameObject go_itemIcon;

	public PrayCardItemVo prayCardVo;

	public void SetContent(PrayCardItemVo vo)
	{
		prayCardVo = vo;
		gameObject.SetActive(vo != null);
		if (vo == null)
		{
			return;
		}
		DeckItemVO deckItem = GDSProxy.Instance.gds_GetDeckItemVO(vo.cardId);
		if (deckItem != null)
		{
			card.SetContent(deckItem, null, false);
		}
		lab_cost.text = vo.candleMax.ToString();
	}

	public void SetItemCostId(bool isCandle)
	{
		go_candleIcon.SetActive(isCandle);
		go_itemIcon.SetActive(!isCandle);
	}
}
