using UnityEngine;

/// <summary>
/// 拍卖历史记录界面
/// </summary>
public class AuctionHistoryView : MonoBehaviour
{
}
