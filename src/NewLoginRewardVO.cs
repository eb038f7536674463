/**
 * Answer of GameService.getLoginRewards: the login reward calendar.
 */
public class NewLoginRewardVO : BaseVO
{
	public RewardInterVO newLoginReward;
}
