/**
 * A guild answer: the guild as the server sees it after the request.
 */
public class GuildInfoVO : BaseVO
{
	/// <summary>
	/// The guild's state after the request.
	/// </summary>
	public GuildInfo guildInfo;
}
