/**
 * The answer to GiftBoxService.receiveGift / receiveAllGifts: the gids of the gifts received and
 * what the opened chests gave (also a guild chest's content, GuildChestItemsVO.guildChest).
 */
public class GiftBoxResultVO : BaseVO
{
	public int[] gifts;
	public GiftBoxItemVO[] chest;
}
