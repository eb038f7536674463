/**
 * The answer about the player's guild (GuildService.getGuild, create, join, ...): status 1 when the
 * player is in a guild, then its info, guild-vs-guild state, battle time choice and guild war;
 * otherwise what creating (needLevel, needGold) and joining (joinNeedLevel) one takes.
 */
public class GuildVO : BaseVO
{
	/** 1: the player is in a guild */
	public int status;
	public GuildInfo guildInfo;
	public GvGInfo gvgInfo;
	public GvGGetTimeVO timeInfo;
	public GuildWarInfo warInfo;
	/** how the last guild war ended */
	public GuildWarResultVO warResult;
	/** the player's guild-vs-guild class, 0 before choosing one */
	public int myClass;

	public int needLevel;
	public int needGold;
	public int joinNeedLevel;
}
