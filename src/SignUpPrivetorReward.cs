/**
 * Answer of GameService.getSignupPrivetorRewards: what signing up for a Privetor ID gives.
 */
public class SignUpPrivetorReward : BaseVO
{
	public QuestRewardNewVO[] rewards;
}
