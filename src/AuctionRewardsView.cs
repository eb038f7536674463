using UnityEngine;

/// <summary>
/// 拍卖奖励界面
/// </summary>
public class AuctionRewardsView : MonoBehaviour
{
	/** one line per reward step: the total bids it needs and its state */
	public UILabel labelList;

	public void SetContent(AuctionRewardsVO vo)
	{
		string text = string.Empty;
		if (vo.rewards != null)
		{
			foreach (AuctionReward reward in vo.rewards)
			{
				text += reward.curBid + "/" + reward.tarBid + "  " + DataStr.getString(reward.status == 2 ? "dailyquest.main.claimed" : "dailyquest.main.claim") + "\n";
			}
		}
		labelList.text = text.TrimEnd('\n');
	}
}
