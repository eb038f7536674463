/**
 * Answer of PrayService.enter: the player's card prayer.
 */
public class PrayerData : BaseVO
{
	public PrayerDataVo prayData;
}
