/**
 * A guild gift chest level (GuildGiftsVO.guildGiftLevelConfig, kept in GuildProxy.GuildChest):
 * its icon, name key and the guild points the level needs.
 */
public class GDS_GuildChest
{
	public int chestId;
	public int level;
	public string icon;
	public string key;
	public int points;
}
