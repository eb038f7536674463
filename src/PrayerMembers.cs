/**
 * A guild mate one may invite to pray.
 */
public class PrayerMembers
{
	/// <summary>
	/// Identifies the guild mate.
	/// </summary>
	public int uid;
	/** time of the last login, the latest first in the list */
	public long lastLogin;
	/** 0 once invited */
	public int canInvite;
}
