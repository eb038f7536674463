using System.Collections.Generic;

/** Answer of api/pay/verifyreceipt.php. */
public class PayResultVO : BaseVO
{
	// "success": "true" / "alreadyactivated" / "false"
	public Dictionary<string, string> result;
	public int gems;
	public QuestRewardNewVO[] couponReward;
}
