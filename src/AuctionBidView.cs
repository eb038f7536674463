/*
 * Shows the figures of one auction card and sends the typed gem amount to AuctionProxy as a bid.
 * The mediator calls SetContent again with resetBid false after each card or bid answer, so the
 * card and the typed amount stay in place.
 */
using UnityEngine;

/// <summary>
/// 拍卖出价界面: 显示所选卡牌的出价信息
/// </summary>
public class AuctionBidView : MonoBehaviour
{
	public UILabel labelMaxBid;
	public UILabel labelAllBids;
	public UILabel labelChances;
	public UILabel labelMyBids;
	public UIInput inputGems;
	public GameObject buttonBid;
	public GameObject buttonClose;

	private AuctionCard card;

	void Awake()
	{
		UIEventListener.Get(buttonBid).onClick = OnClickBid;
		UIEventListener.Get(buttonClose).onClick = delegate(GameObject go) { gameObject.SetActive(false); };
	}

	public void SetContent(AuctionCard vo, bool resetBid)
	{
		// The same card without resetBid keeps its object and only takes the new figures. For
		// example, if card 7 is shown and an answer for card 7 brings maxBid 120, the labels show
		// 120 and the typed gems stay.
		if (resetBid || card == null || card.id != vo.id)
		{
			card = vo;
		}
		else
		{
			card.bidChances = vo.bidChances;
			card.myBids = vo.myBids;
			card.maxBid = vo.maxBid;
			card.allBids = vo.allBids;
		}
		if (resetBid)
		{
			inputGems.text = string.Empty;
		}
		labelMaxBid.text = card.maxBid.ToString();
		labelAllBids.text = card.allBids.ToString();
		labelChances.text = card.bidChances.ToString();
		labelMyBids.text = card.myBids != null ? string.Join(", ", card.myBids) : string.Empty;
	}

	void OnClickBid(GameObject go)
	{
		int gems;
		// Empty or non-numeric input sends no bid, and nothing is shown.
		if (card != null && int.TryParse(inputGems.text, out gems))
		{
			var proxy = ApplicationFacade.Instance.RetrieveProxy("AuctionProxy") as AuctionProxy;
			proxy.Bid(card.id, gems);
		}
	}
}
