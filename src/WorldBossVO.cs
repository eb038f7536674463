/**
 * The answer to WorldBossService.getWorldBoss: the four tables of bosses, the ticket item and the rewards waiting.
 */
public class WorldBossGetVO : BaseVO
{
	/** the event id and the module it was opened from, set by WorldBossProxy */
	public string id;
	public string from;
	public int ticketId;
	public int rewardCount;
	public WorldBossItemVO[] myDiscovery;
	public WorldBossItemVO[] guildReleased;
	public WorldBossItemVO[] worldReleased;
	public WorldBossItemVO[] myJoined;
}

/**
 * The answer about one world boss (search, release, log).
 */
public class WorldBossVO : BaseVO
{
	public WorldBossItemVO boss;
}

/**
 * The answer listing world bosses (rewards, logs).
 */
public class WorldBossListVO : BaseVO
{
	public WorldBossItemVO[] bosses;
}

/**
 * The answer to claiming world boss rewards: the claimed boss (one claim only) and the rewards got.
 */
public class WorldBossClaimVO : BaseVO
{
	public WorldBossItemVO claimItem;
	public QuestRewardNewVO[] rewards;
}
