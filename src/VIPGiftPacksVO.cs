/**
 * The answer to GameService.vipGiftInfo / vipDrawMonthlyGift (VIPProxy): the VIP monthly and weekly gifts.
 */
public class VIPGiftPacksVO : BaseVO
{
	public VIPGiftPacksData MonthlyPacks;
	public VIPGiftPacksData WeeklyPacks;
}

/**
 * A set of VIP gifts (monthly or weekly) and the seconds until it renews.
 */
public class VIPGiftPacksData
{
	public int LeftTimeInSecs;
	public VIPGiftPackData[] Packs;
}

/**
 * The gift of one VIP level: its rewards and whether the player has claimed it.
 */
public class VIPGiftPackData
{
	/** the VIP level the gift is for */
	public int LV;
	public QuestRewardNewVO[] Items;
	public bool bClaimed;
}
