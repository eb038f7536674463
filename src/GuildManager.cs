/**
 * Guild facts shared by the guild screens.
 */
public static class GuildManager
{
	/**
	 * The kinds of entries in a guild's event feed (GuildEvent.type; GuildEventItem has their texts).
	 */
	public enum EventType
	{
		/** the guild was founded */
		CREATE = 1,
	}
}
