/*
 * Reply shapes for the auction feature. They cover the card list with its reward progress and
 * countdown, a single card, the result of a bid, a claimed reward, all rewards and the history of
 * past winners. Each reply extends BaseVO, while the card, reward and history entries are plain
 * nested data.
 */
using System.Collections.Generic;

public class GetAuctionVO : BaseVO
{
	public AuctionCard[] cards;
	public AuctionReward reward;
	public int countdown;
}

public class GetAuctionCardVO : BaseVO
{
	public AuctionCard card;
}

public class AuctionBidVO : BaseVO
{
	public AuctionCard card;
	public AuctionReward reward;
}

public class ClaimAuctionRewardVO : BaseVO
{
	public AuctionReward reward;
}

public class AuctionCard
{
	public int id;
	public int cardId;
	public int cardLevel;
	public int bidChances;
	/// <summary>
	/// Bids come back as a list, while the other bid figures are single numbers.
	/// </summary>
	public List<int> myBids;
	public int maxBid;
	public int allBids;
}

public class AuctionReward
{
	public int curBid;
	public int tarBid;
	public int status;
	public QuestRewardNewVO[] items;
}

public class AuctionRewardsVO : BaseVO
{
	public AuctionReward[] rewards;
}

public class AuctionHistoryVO : BaseVO
{
	public AuctionHistoryItemVO[] items;
}

public class AuctionHistoryItemVO
{
	public int cardId;
	public int cardLevel;
	public string winner;
	public int gems;
}
