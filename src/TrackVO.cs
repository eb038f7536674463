/**
 * What the server asks the client to do about its version or its world (BaseVO.track):
 * upgrade the game (GameTrackCommand), restart it, or move the player to another world
 * (ApplicationProxy's server migration, ServerMigrationMediator).
 */
public class TrackVO
{
	/** 1: the upgrade is required, 2: an upgrade is offered, 0: none */
	public int upgrade;
	/** the configuration changed: restart the game */
	public bool restart;
	/** what the new version brings, shown under the upgrade message */
	public string releaseLogs;

	/** the world the player is moved to (0: none) */
	public int tarWorldId;
	/** not 0 when the player has to choose a world from the server list */
	public int toSelectWorld;
	/** the player's characters in the worlds being merged, one of which the player keeps */
	public ServerMigrationItemVO[] selectPlayers;
	/** the most gems the move pays back */
	public int payGemsLeft;
}

/**
 * One of the player's characters offered by a server migration (ServerMigrationItem shows it).
 */
public class ServerMigrationItemVO
{
	/// <summary>
	/// The world this character is in, one of the worlds being merged.
	/// </summary>
	public int world;
	public string name;
	public int level;
	public int vipLevel;
	public DeckItemVO leaderCard;
	/** how many 7-star cards the character has */
	public int star7Cnt;
	public int gems;
	/** greater than 0 when the character leads a guild */
	public int isGuildLeader;
}
