/**
 * Answer of GuildService.getChests when the guild war entrance page is opened.
 */
public class GuildWarEntrancePageVO : BaseVO
{
}
