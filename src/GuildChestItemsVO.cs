/// <summary>
/// Holds a level, a found flag, a GiftBoxResultVO and a status that defaults to 1.
/// </summary>
public class GuildChestItemsVO : BaseVO
{
        public int level;
        public bool isfound;
        public GiftBoxResultVO guildChest;
        public int status = 1;
}
