/*
 * Shows the player's achievement list and marks claims, driven by AchievementProxy's
 * notifications. The view is made lazily: the first read of achievementView instantiates the
 * prefab under the root panel and caches its AchievementView in ViewComponent, so later reads
 * reuse it. "module_achievement" refills the list and pushes the module if it is not already on
 * top. AchievementProxy.CLAIMED hides the claim button of the row with the claimed ID.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/**
 * The achievements: "module_achievement" (AchievementVO) from AchievementProxy.GetAchievements (home
 * screen's achievement buttons). Registered without a view: the view is loaded from its prefab on first use.
 */
public class AchievementMediator : GameModuleMediator
{
	public new const string NAME = "AchievementMediator";

	/// <summary>
	/// Cached so Resources.Load runs at most once per mediator, even if the view has to be
	/// instantiated again.
	/// </summary>
	private Object ViewPrefab;

	public AchievementMediator(AchievementView view) : base(NAME, view)
	{
	}

	public AchievementView achievementView
	{
		get
		{
			if (ViewComponent == null)
			{
				if (ViewPrefab == null)
				{
					ViewPrefab = Resources.Load("Prefabs/Achievement");
				}
				GameObject g = Object.Instantiate(ViewPrefab) as GameObject;
				// The prefab's own z is kept while x and y are set to the panel's origin, so its
				// depth ordering survives the reparenting.
				float z = g.transform.localPosition.z;
				g.transform.parent = MainContainer._instance.RootPanel.gameObject.transform;
				g.transform.localPosition = new Vector3(0, 0, z);
				g.transform.localScale = new Vector3(1, 1, 1);
				ViewComponent = g.GetComponent<AchievementView>();
			}
			return ViewComponent as AchievementView;
		}
	}

	public override string GetModuleName()
	{
		return NameHelper.moduleAchievement;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.moduleAchievement);
		list.Add(AchievementProxy.CLAIMED);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.moduleAchievement:
				achievementView.SetContent(notification.Body as AchievementVO);
				if (!isPeek())
				{
					Push(false);
				}
				break;
			case AchievementProxy.CLAIMED:
				achievementView.Claimed((notification.Body as AchievementClaimVO).ID);
				break;
		}
	}
}
