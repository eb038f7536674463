/**
 * The answer to GameService.getVIPPacks (VIPProxy.GetVIPPacksList): the VIP packs on sale (normalCost "type:amount")
 * and whether a VIP gift can be claimed (the gift tab is highlighted).
 */
public class VIPPacksVO : BaseVO
{
	public ItemVO[] items;
	public bool CanClaimGift;
}
