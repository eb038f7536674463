namespace HomePanelVO
{
	/// <summary>
	/// 订阅礼包: a subscription pack that gives a reward chest every day while it lasts.
	/// </summary>
	public class SubpackVO
	{
		public int id;
		/** the payment (gems pack) that buys it */
		public int pay;
		/** how long before the pack can be bought again, 0 when it can be bought now */
		public int canBuy;
		/** chests left to claim, 0 when the pack is not running */
		public int leftTimes;
		/** seconds until the next chest can be claimed */
		public int next;
		/** seconds the chest that can be claimed now stays claimable */
		public int claimExpire;
		public QuestRewardNewVO[] rewards;

		public bool IsActived()
		{
			return leftTimes > 0;
		}

		public bool CanClaim()
		{
			return IsActived() && next <= 0;
		}

		public bool CanBuyMore()
		{
			return canBuy <= 0;
		}
	}

	/// <summary>
	/// Answer to SubscriptionPackService.get.
	/// </summary>
	public class SubPackInfoVO : BaseVO
	{
		public SubpackVO[] info;
	}

	/// <summary>
	/// Answer to SubscriptionPackService.claim.
	/// </summary>
	public class SubpackClaimVO : BaseVO
	{
		public QuestRewardNewVO[] rewards;
		/** the home panel's pack state after the claim (LoadInfoVO.subPack) */
		public int subPack;
	}
}
