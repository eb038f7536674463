/**
 * The answer to collecting the day's login reward: the reward to show in the login reward details.
 */
public class LoginRewardDetialVO : BaseVO
{
	public RewardVO secretReward;
}
