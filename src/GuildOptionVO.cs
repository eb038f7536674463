/**
 * The answer to GuildService.getGuildOption / saveGuildOption: the guild's settings (guildInfo).
 */
public class GuildOptionVO : BaseVO
{
	/** 0: the player has left the guild */
	public int status;
	public GuildInfo guildInfo;
}
