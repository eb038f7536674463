/**
 * The answer to GachaService.vipSummonHistory (VIPProxy.VipSummonHistory): the recent VIP summons.
 */
public class VipGachaEventsVO : BaseVO
{
	public VipGachaEventVO[] history;
}
