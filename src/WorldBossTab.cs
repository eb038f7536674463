/** The tables of the world boss view: the first four have tab buttons (WorldBossView.tabs), the rest are opened by their own buttons. */
public enum WorldBossTab
{
	MyDiscovery = 0,
	GuildReleased,
	WorldReleased,
	MyJoined,
	Logs,
	Rewards,
	Abyss
}
