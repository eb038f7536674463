/**
 * A battle time a guild may enroll for in guild-vs-guild (GvGInfo.battleTimeZone): its id, and the
 * times of its first and (when there is one) second battle as the server writes them.
 */
public class GVGEntryTime
{
	public int timeID;
	public string battleStartTime;
	/** empty when this time has a single battle */
	public string secondStartTime;
}
