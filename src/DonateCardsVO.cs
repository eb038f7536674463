/**
 * DonateCardsService.getCards: the card-album donation event. endCountDown: seconds until the
 * donation ends; hideCountDown: seconds until the event disappears; finishTimes: donations a card
 * needs before it can be claimed.
 */
public class DonateCardsVO : BaseVO
{
	public int endCountDown;
	public int hideCountDown;
	public int finishTimes;
	/** the donation slots; null for an empty slot */
	public DonateCardItemVO[] donateCards;

	/** true when every card in the slots has been claimed or refunded */
	public bool AllClaimedOrRefund()
	{
		if (donateCards == null)
		{
			return true;
		}
		foreach (DonateCardItemVO card in donateCards)
		{
			if (card != null && card.claimed == 0)
			{
				return false;
			}
		}
		return true;
	}
}

/**
 * One donated card: how often it has been donated (now), the gems of the next donation, and
 * claimed: 0 open, 1 claimed, 2 refunded.
 */
public class DonateCardItemVO
{
	public int cardId;
	public int now;
	public int gems;
	public int claimed;

	/** the card has reached the donations it needs */
	public bool IsFinished(int finishTimes)
	{
		return now >= finishTimes;
	}

	/** the card has reached the donations it needs and was neither claimed nor refunded */
	public bool CanClaim(int finishTimes)
	{
		return claimed == 0 && IsFinished(finishTimes);
	}
}

/**
 * DonateCardsService.donate / start / claim: the card whose state changed.
 */
public class DonateSingleCardVO : BaseVO
{
	public DonateCardItemVO donateCard;
}

/**
 * A card put into a donation slot (DonateCardsService.start), with the slot it went to.
 */
public class DonateCardBeginVO
{
	public DonateCardItemVO donateCard;
	public int position;

	public DonateCardBeginVO(DonateCardItemVO donateCard, int position)
	{
		this.donateCard = donateCard;
		this.position = position;
	}
}

/**
 * DonateCardsService.getCardInfo: the album's description, shown by DonateCardsModule.ShowCardsInfo.
 */
public class DonateCardsInfo : BaseVO
{
	/** the ids of the album's cards */
	public int[] cards;
}

/**
 * DonateCardsService.getRepairInfo: the refund / repair state, shown by DonateCardsModule.ShowRepairView.
 */
public class DonateRepairVO : BaseVO
{
}

/**
 * DonateCardsService.repair (or a local refund): the donated card and its repair entry.
 */
public class DonateSingleRepairItemVO : BaseVO
{
	public DonateCardItemVO donateCard;
	public DonateRepairItemVO repairCard;
}

public class DonateRepairItemVO
{
	public int cardId;
}
