/**
 * FriendService.getInviteReward: the player's invite code, how many invited players count
 * (reached levelLimit), the rewards by number of such players, whether the player may still
 * enter an inviter's code (inputState 1) and the reward for doing so.
 */
public class FriendRewardsVO : BaseVO
{
	public string myFriendCode;
	public int availableUserCount;
	public int levelLimit;
	public FriendRewardsCollectItemVO[] collectItems;
	public int inputState;
	public QuestRewardNewVO[] invitedRewards;

	/** client side: open on the invite page (set by FriendRewardsProxy) */
	public bool bShowInvite;
	/** client side: scroll the reward list back to the top when shown */
	public bool bResetDragPanel;
}

/**
 * A reward for count invited players, and whether it can be collected (FriendRewardsCollectState).
 */
public class FriendRewardsCollectItemVO
{
	public int count;
	public QuestRewardNewVO[] reward;
	public int state;
}

public enum FriendRewardsCollectState
{
	CANNOT_COLLECT = 0,
	CAN_COLLECT = 1,
	COLLECTED = 2,
}

/**
 * FriendService.collectReward: whether the reward was collected.
 */
public class FriendRewardsCollectResultVO : BaseVO
{
}

/**
 * FriendService.confirmCode: whether the inviter's code was accepted.
 */
public class FriendRewardsConfirmResultVO : BaseVO
{
}
