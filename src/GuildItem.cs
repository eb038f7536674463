/**
 * A guild in a guild list (search, leaderboards, castle ranks): its rank in the list, might,
 * members, crest and flag, how it takes new members, and its guild-vs-guild league.
 */
public class GuildItem
{
	public int id;
	public string name;
	public string leader;
	public string desc;
	public int rank;
	public int level;
	public int mights;
	public int members;
	public int maxMember;
	/** 1: anyone may join, 2: on approval, 3: by invitation */
	public int joinType;

	public int crestStyleId;
	public int crestEmblem;
	public int crestBaseColor;
	public int crestPrimaryColor;
	public int flagId;

	/** guild-vs-guild: world, league stage (GvGInfo.GetStageName), wins and last feat */
	public int worldId;
	public int stage;
	public int winTimes;
	public int lastFeat;
}
