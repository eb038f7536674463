/** Body of "world_boss_remove": the boss whose time ran out and the table it is in. */
public class WorldBossTabItem
{
	public WorldBossTab tab;
	public IWorldBossCellVO item;
}
