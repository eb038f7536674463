/**
 * The guild's last war: both guilds, their scores, and how it ended (status 0: still going until
 * warEndTime, 1: won, 2: lost; see GuildWarEndInfo).
 */
public class GuildWarResultVO
{
	public int status;
	public GuildWarSimpleInfoVO myGuild;
	public GuildWarSimpleInfoVO otherGuild;
	public int score1;
	public int score2;
	public long warEndTime;
}

/**
 * A guild in a war result: its name and its wins and losses.
 */
public class GuildWarSimpleInfoVO
{
	public string name;
	public int win;
	public int lose;
}
