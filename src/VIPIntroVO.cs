/**
 * The answer to GameService.vipIntroInfo (VIPProxy.GetVIPIntrosList): the weekly gift of each VIP level,
 * shown with the level intros, and whether a VIP gift can be claimed.
 */
public class VIPIntroVO : BaseVO
{
	public VIPGiftPacksData WeeklyPacks;
	public bool CanClaimGift;
}
