/**
 * The answer to GuildService.getGuildBoss: the bosses of a guild dungeon (id), and the cool down
 * before another boss can be unleashed.
 */
public class GuildBossList : BaseVO
{
	/** the dungeon ("quest.map.name.<id>") */
	public string id;
	public string guildName;
	public GuildBossVO[] bosses;
	/** seconds until a boss can be unleashed again */
	public int bossCoolDown;

	public int GetBossCoolDown()
	{
		return bossCoolDown > 0 ? bossCoolDown : 0;
	}
}
