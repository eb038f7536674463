/*
 * Either module notification asks FriendRewardsProxy for the info, passing a flag for the invite
 * page. The proxy's answer is kept in rewardsVO and drawn by the view, and the module name follows
 * the page that answer is for. Clicking a collectable item stores its index in collectingIndex
 * until the collect answer arrives; that answer marks the item collected and shows its reward.
 * Confirming an inviter's code marks the input page done once its answer comes back.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// 好友邀请奖励: 输入邀请人的邀请码 (input) 与按邀请人数领取奖励 (invite) 两个页面
/// </summary>
public class FriendRewardsMediator : GameModuleMediator
{
	public new const string NAME = "FriendRewardsMediator";

	/** 每一档邀请奖励最多显示的奖励个数 */
	public static int inviteRewardMax = 3;
	/** 输入邀请码奖励最多显示的奖励个数 */
	public static int inputRewardMax = 4;

	private FriendRewardsVO rewardsVO;
	/// <summary>
	/// -1 means no collect request is waiting; it is reset after every collect answer.
	/// </summary>
	private int collectingIndex = -1;

	public FriendRewardsView friendRewardsView { get { return this.ViewComponent as FriendRewardsView; } }

	private FriendRewardsProxy proxy { get { return Facade.RetrieveProxy(FriendRewardsProxy.NAME) as FriendRewardsProxy; } }

	public FriendRewardsMediator(FriendRewardsView view) : base(NAME, view)
	{
		view.actionHandler = this;
		view.listItemClickHandler = OnCollectItemClick;
		view.cardClickHandler = OnRewardCardClick;
	}

	public override string GetModuleName()
	{
		// Before the first answer rewardsVO is null, so the input page's name is used.
		return rewardsVO != null && rewardsVO.bShowInvite ? NameHelper.module_friend_rewards_invite : NameHelper.module_friend_rewards_input;
	}

	public override IList<string> ListNotificationInterests()
	{
		var list = base.ListNotificationInterests();
		list.Add(NameHelper.module_friend_rewards_input);
		list.Add(NameHelper.module_friend_rewards_invite);
		list.Add("notification_friend_rewards_infos");
		list.Add("notification_friend_rewards_collect_ok");
		list.Add("notification_friend_rewards_confirm_ok");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);

		switch (notification.Name)
		{
			case NameHelper.module_friend_rewards_input:
				proxy.GetFriendRewardsInfo(false);
				break;
			case NameHelper.module_friend_rewards_invite:
				proxy.GetFriendRewardsInfo(true);
				break;
			case "notification_friend_rewards_infos":
				// Reopen when nothing was shown yet or the page switched; then the list scrolls
				// back to the top and the screen is pushed again even if it is already active.
				bool reopen = rewardsVO == null || rewardsVO.bShowInvite != (notification.Body as FriendRewardsVO).bShowInvite;
				rewardsVO = notification.Body as FriendRewardsVO;
				rewardsVO.bResetDragPanel = reopen;
				if (!isActive || reopen)
				{
					this.Push(false);
				}
				friendRewardsView.SetContent(rewardsVO);
				break;
			case "notification_friend_rewards_collect_ok":
				// The range check keeps an unset or stale index from reading outside collectItems.
				if (rewardsVO != null && collectingIndex >= 0 && collectingIndex < rewardsVO.collectItems.Length)
				{
					FriendRewardsCollectItemVO item = rewardsVO.collectItems[collectingIndex];
					item.state = (int)FriendRewardsCollectState.COLLECTED;
					friendRewardsView.SetCollectButtonState(collectingIndex);
					friendRewardsView.showExtraRewards(item.reward);
				}
				collectingIndex = -1;
				break;
			case "notification_friend_rewards_confirm_ok":
				if (rewardsVO != null)
				{
					rewardsVO.inputState = 1;
					friendRewardsView.SetInputState(true);
					friendRewardsView.showExtraRewards(rewardsVO.invitedRewards);
				}
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case FriendRewardsView.FR_FACEBOOK:
				proxy.SendFacebookShareBi();
				break;
			case FriendRewardsView.FR_INTRODUCE:
				// Before any info has arrived, the help screen gets 0 as the level.
				SendNotification(NameHelper.module_friend_rewards_introduce, rewardsVO != null ? rewardsVO.levelLimit : 0);
				break;
			case FriendRewardsView.FR_CONFIRM:
				string code = data as string;
				if (!string.IsNullOrEmpty(code))
				{
					proxy.DoConfirmInviterFriendCode(code);
				}
				break;
		}
	}

	private void OnCollectItemClick(FriendRewardsCollectItemVO item)
	{
		// Only items in the CAN_COLLECT state start a request.
		if (rewardsVO == null || item == null || item.state != (int)FriendRewardsCollectState.CAN_COLLECT)
		{
			return;
		}
		// IndexOf matches by reference, so an item that is not in the current list gives -1 and
		// nothing is sent.
		collectingIndex = System.Array.IndexOf(rewardsVO.collectItems, item);
		if (collectingIndex >= 0)
		{
			proxy.CollectRewards(item.count);
		}
	}

	private void OnRewardCardClick(DeckItemVO card)
	{
		if (card != null)
		{
			SendNotification("module_card_detail", card);
		}
	}
}
