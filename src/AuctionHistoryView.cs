using UnityEngine;

/// <summary>
/// 拍卖历史记录界面
/// </summary>
public class AuctionHistoryView : MonoBehaviour
{
	/** one line per sold card: name, level, winner, gems */
	public UILabel labelList;

	public void SetContent(AuctionHistoryVO vo)
	{
		string text = string.Empty;
		if (vo.items != null)
		{
			foreach (AuctionHistoryItemVO item in vo.items)
			{
				text += DataStr.getString("card.name." + item.cardId) + " Lv." + item.cardLevel + "  " + item.winner + "  " + item.gems + "\n";
			}
		}
		labelList.text = text.TrimEnd('\n');
	}
}
