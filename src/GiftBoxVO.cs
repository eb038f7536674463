/**
 * The answer to GiftBoxService.getGifts: the gifts waiting in the player's gift box, how many it
 * holds and until when they are kept.
 */
public class GiftBoxVO : BaseVO
{
	public GiftBoxItemVO[] gifts;
	public int maxGift;
	/** "date time" the gifts expire at (the date part is shown) */
	public string deadline;
}

/**
 * A gift in the gift box or in a chest.
 */
public class GiftBoxItemVO
{
	public int giftGid;
	/** "1": item, "2": card, "3": login reward kind */
	public string type;
	/** item id, card id or reward subtype */
	public int id;
	public int count;
	/** "4": a chest to open, "5" and others: a gift to collect */
	public string source;
	/** text key of where it comes from */
	public string from;
	/** the login day, for "giftbox.from.dailylogin" */
	public int day;
}
