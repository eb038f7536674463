/**
 * One gem package of the store (PayService.payouts), optionally with the offer shown on it.
 */
public class Payout
{
	public int payoutid;
	/** the store's product id, e.g. "com.game.gems.month" */
	public string itunes_productid;
	/** the store's formatted price, filled when the store answers */
	public string price;
	/** gems the package gives */
	public int currency;
	public int gemsId;
	public string gemsIcon;
	public string description;
	/** extra text shown on the package, empty when none */
	public string special;
	public string imgId;
	public int guildGiftPoint;
	public int showPriority;
	/** 0 when the package is not sold on its own */
	public int state;
	public string offerId;
	public Offer offers;

	public Payout()
	{
	}

	/** the package sold with the given offer */
	public Payout(Payout payout, Offer offer)
	{
		payoutid = payout.payoutid;
		itunes_productid = payout.itunes_productid;
		price = payout.price;
		currency = payout.currency;
		gemsId = payout.gemsId;
		gemsIcon = payout.gemsIcon;
		description = payout.description;
		special = payout.special;
		imgId = payout.imgId;
		guildGiftPoint = payout.guildGiftPoint;
		showPriority = payout.showPriority;
		state = payout.state;
		offers = offer;
		offerId = offer == null ? null : offer.offerId.ToString();
	}

	/** the monthly card package (its product id names the month) */
	public bool IsMounthItem()
	{
		return !string.IsNullOrEmpty(itunes_productid) && itunes_productid.ToLower().Contains("month");
	}
}

/**
 * A limited offer on gem packages: the packages (gemsId) it applies to, its extra gems and rewards.
 */
public class Offer
{
	public int offerId;
	/** gemsId of the packages the offer applies to */
	public int[] package;
	public int gems;
	public int worldgems;
	public OfferRewardItem[] rewards;
	/** purchases left, -1 for no limit */
	public int purchaseLeftTimes;
	/** seconds left when the answer arrived */
	public float leftTime;
}
