/**
 * The player's card prayer: the card prayed for and its candles, and the prayers asked of and by guild mates.
 */
public class PrayerDataVo
{
	/** the card prayed for, 0 when not praying */
	public int prayCardId;
	public int candleMax;
	public int candleCur;
	public int prayDays;
	/** invitations left */
	public int inviteTimes;
	/** prayers left for others */
	public int prayTimes;
	/** the invitations the player got */
	public InviteInfoVo[] inviteInfo;

	public bool IsPraying()
	{
		return prayCardId > 0;
	}
}

/**
 * An invitation to pray for a guild mate.
 */
public class InviteInfoVo
{
	public int inviteId;
	/** 0 once the player prayed for it */
	public int inviteState;
	public string playerName;
	public int relationship;
	/** flag id of the player's country */
	public int playerCountry;
	/** card id shown as the player's head */
	public int avatar;
	/** the card the player prays for */
	public int baseCardId;
}
