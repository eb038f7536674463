/**
 * The answer to GuildService.getGuildGifts: the guild's gift chests, the gift points (guildInfo),
 * the seconds until the gifts reset and the chest levels.
 */
public class GuildGiftsVO : BaseVO
{
	/** 0: the player has left the guild */
	public int status;
	public GuildInfo guildInfo;
	public GuildGiftItemVO[] gifts;
	public int resetSeconds;
	/** the chest levels (kept in GuildProxy.GuildChest) */
	public GDS_GuildChest[] guildGiftLevelConfig;
}

/**
 * A guild gift chest: its level (id), kind (chestid), state (0 locked, 1 to open, 2 opened),
 * whether it comes back (repeat, giftLeftTimes more times) and what it holds.
 */
public class GuildGiftItemVO
{
	public int id;
	public int chestid;
	public int state;
	public bool repeat;
	public int giftLeftTimes;
	public QuestRewardNewVO[] reward;
}
