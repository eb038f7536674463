using UnityEngine;

/// <summary>
/// 拍卖出价界面: 显示所选卡牌的出价信息
/// </summary>
public class AuctionBidView : MonoBehaviour
{
	private AuctionCard card;

	public void SetContent(AuctionCard vo, bool resetBid)
	{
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
	}
}
