/**
 * A boss of a guild dungeon (GuildBossList.bosses): its state (GuildBossStatus), what unleashing it
 * needs, and the battle when it is hunted.
 */
public class GuildBossVO
{
	public int bossId;
	/** the boss's card image */
	public int card;
	public int star;
	/** GuildBossStatus */
	public int status;
	/** the player's rank in the guild; 1 and 2 may unleash bosses */
	public int memberType;
	public bool isInCoolDown;
	/** seconds left of the hunt */
	public int leftTime;
	public int battleId;
	/** the item that unleashes it (needItem[0]) */
	public GuildBossNeedItem[] needItem;
}

/**
 * An item needed to unleash a guild boss, and how many the player has.
 */
public class GuildBossNeedItem
{
	public string itemId;
	public int itemCount;
	public int itemExist;
}
