/*
 * Mediator for the reward preview module. On registration it registers a RewardPreviewProxy under
 * the module name, and HandleNotification later retrieves that proxy under the same name.
 * "reward_preview_get" forwards the notification body to the proxy, and "reward_preview_show"
 * pushes, shows and fills the view from a PreviewBaseVO. The view's "constants_close" event pops
 * the view and releases it.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace Fenverix.RewardPreview
{
	public class RewardPreviewMediator : DynamicModuleMediator<RewardPreviewView>
	{
		protected override string ViewPrefabPath
		{
			get
			{
				return "Prefabs/RewardPreview";
			}
		}

		public override void OnRegister()
		{
			base.OnRegister();
			// The proxy's name comes from GetModuleName, so lookups at HandleNotification match it
			// only while both use that string.
			Facade.RegisterProxy(new RewardPreviewProxy(GetModuleName()));
		}

		public override string GetModuleName()
		{
			return "module_reward_preview";
		}

		public override IList<string> ListNotificationInterests()
		{
			IList<string> list = base.ListNotificationInterests();
			list.Add("reward_preview_get");
			list.Add("reward_preview_show");
			return list;
		}

		protected override void HanlderViewEvent(string msgName, object args)
		{
			switch (msgName)
			{
			case "constants_close":
				SafePop(true);
				ReleaseView();
				break;
			}
		}

		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			switch (notification.Name)
			{
			case "reward_preview_get":
			{
				RewardPreviewProxy rewardPreviewProxy = Facade.RetrieveProxy(GetModuleName()) as RewardPreviewProxy;
				// An EventBaseVO body goes to the typed overload; any other body is passed as its
				// string form.
				if (notification.Body is EventBaseVO)
				{
					rewardPreviewProxy.GetRewardPreview(notification.Body as EventBaseVO);
				}
				else
				{
					rewardPreviewProxy.GetRewardPreview(notification.Body.ToString());
				}
				break;
			}
			case "reward_preview_show":
				Push(true, false);
				base.View.ShowView();
				// The as-cast yields null when the body is not a PreviewBaseVO.
				base.View.SetContent(notification.Body as PreviewBaseVO);
				break;
			}
		}
	}
}
