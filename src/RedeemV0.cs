/**
 * Answer of GameService.redeem (a store receipt redeemed).
 */
public class RedeemV0 : BaseVO
{
	public bool redemptionSucccess;
}
