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
}
