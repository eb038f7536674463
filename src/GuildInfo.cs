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
	public int officers;
	public int maxOfficer;

	public int level;
	public int maxLevel;
	/** might gathered in this level, and might the level needs */
	public int curMights;
	public int maxMights;

	public int memberType;

	/** 1: anyone may join, 2: players ask to join */
	public int joinType;
	public string desc;
	/** 1: active; otherwise being disbanded, leftTimeSec seconds before it is gone */
	public int guildStatus;
	public int leftTimeSec;
	/** how long disbanding takes, shown in the leader's confirmation */
	public int disbandExpireTime;

	/** the gift level, gift points gathered in it, and the points the next level needs (0 at the top) */
	public int giftLevel;
	public int curGiftPoints;
	public int nextGiftLevelPoints;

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
