using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * How friend invitations work (module_friend_rewards_introduce, body the level an invited friend
 * must reach, from the friend rewards screen's help); the side bar's back button closes it.
 */
public class FriendRewardsIntroduceMediator : GameModuleMediator
{
	public new const string NAME = "FriendRewardsIntroduceMediator";

	public FriendRewardsIntroduceView introduceView { get { return ViewComponent as FriendRewardsIntroduceView; } }

	public FriendRewardsIntroduceMediator(FriendRewardsIntroduceView view) : base(NAME, view)
	{
	}

	public override string GetModuleName()
	{
		return NameHelper.module_friend_rewards_introduce;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_friend_rewards_introduce);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_friend_rewards_introduce:
				Push(false);
				introduceView.SetContent((int)notification.Body);
				break;
		}
	}
}
