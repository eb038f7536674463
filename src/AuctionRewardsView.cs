using UnityEngine;

/// <summary>
/// 拍卖奖励界面
/// </summary>
public class AuctionRewardsView : MonoBehaviour
{
}
