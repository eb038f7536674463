/**
 * A guild as its members see it: name, leader, rank, might and members, level progress, crest and
 * flag, announcement, the titles it gives its ranks, and its news (guildEvents, grouped by day).
 * memberType is the player's own rank in it (1: leader, 2: officer, 3: member).
 */
public class GuildInfo
{
	public int id;
	public string name;
	public string leader;
	public int rank;
	public int mights;
	public int members;
	public int maxMember;

	public int level;
	public int maxLevel;
	/** might gathered in this level, and might the level needs */
	public int curMights;
	public int maxMights;

	public int memberType;

	public int crestStyleId;
	public int crestEmblem;
	public int crestBaseColor;
	public int crestPrimaryColor;
	public int flagId;

	public string announcement;

	/** the guild's own names for its ranks; empty for the usual ones */
	public string leaderAlias;
	public string officerAlias;
	public string memberAlias;

	public GuildEvents[] guildEvents;
}

/**
 * One group of guild news.
 */
public class GuildEvents
{
	public GuildEvent[] events;
}

/**
 * A piece of guild news: what happened (type, see GuildEventItem), the names and ids it is about
 * (actor, the values of the news text) and when (create, unix seconds).
 */
public class GuildEvent
{
	public int type;
	public string[] actor;
	public int create;
}
