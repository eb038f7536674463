/**
 * The login rewards: [0] today, [1] yesterday, [2] tomorrow; todayGot is 1 once today's is taken.
 */
public class RewardInterVO
{
	public DailyBonusVO[] bounds;
	public int todayGot;

	/** whether today's reward is there to be claimed */
	public bool HasCollectReward()
	{
		if (bounds == null || bounds.Length == 0 || bounds[0] == null)
		{
			return false;
		}
		return bounds[0].reward != null && bounds[0].countDown < 0;
	}
}
