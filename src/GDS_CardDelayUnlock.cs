/**
 * How long a new card of a star stays locked (GDSVO.cardDelayUnlockConfig, keyed by star).
 */
public class GDS_CardDelayUnlock
{
	/** seconds */
	public int cooldown_time;
}
