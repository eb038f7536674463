/**
 * One page of the offer tool (MultiOfferToolVO.offers): its texts, background, what it gives, the
 * payment package(s) it is bought with, and how many times it may still be bought.
 */
public class OfferToolVONew
{
	public int offerId;
	public string title;
	public string desc;
	public string bgName;
	public OfferRewardVO reward;
	/** currencies of the payment packages that buy the offer; [0] is shown */
	public int[] package;

	public bool showPurchaseTimes;
	public bool showCountdown;
	public bool showCurrency;
	/** 0 when it may be bought any number of times */
	public int purchaseTotalTimes;
	public int purchaseLeftTimes;

	public class OfferRewardVO
	{
		public int AP;
		public int BP;
		public int EXP;
		public int gold;
		public int friendPoint;
		public int gems;
		public int worldgems;
		public DeckItemVO[] card;
		public OfferItemVO[] item;
	}

	public class OfferItemVO
	{
		public int itemId;
		public int count;
	}
}
