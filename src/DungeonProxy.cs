using PureMVC.Patterns;

/**
 * Dungeon data shared by the arena header: how many dungeon regen resets (tickets) the player has left.
 */
public class DungeonProxy : Proxy
{
	public new const string NAME = "DungeonProxy";

	int regenResetCount;

	public DungeonProxy() : base(NAME)
	{
	}

	public int getRegenResetCount()
	{
		return regenResetCount;
	}
}
