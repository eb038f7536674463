/*
 * Connects the Halloween view to the PureMVC notification flow. It stores the latest info and flip
 * results, passes them to the view, and turns refresh and flip requests into FestivalProxy calls
 * after a gem check. When the module is switched back in after module_get_new_card, it resumes the
 * view's round with the stored flip result through FocusNextReward.
 */
using System.Collections.Generic;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class HalloweenMediator : GameModuleMediator
{
	public new const string NAME = "HalloweenMediator";
	private HalloweenView mInnerView;

	private FestivalInfoVO mInnerInfo;
	private FestivalFlipVO mInnerFlip;

	/// <summary>
	/// Set by OnModuleReturned when coming back from module_get_new_card, and cleared the first
	/// time OnModuleSwitchedIn uses it.
	/// </summary>
	private bool focusNext = false;

	public HalloweenMediator(HalloweenView view)
		: base(NAME, view)
	{
		mInnerView = view;
	}

	public override string GetModuleName()
	{
		return "module_halloween";
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground(null);
		if(focusNext && mInnerFlip != null)
		{
			focusNext = false;
			mInnerView.FocusNextReward(mInnerFlip);
		}
	}

	public override void OnModuleSwitchedOut()
	{
		// Touch is enabled again on leaving, so a disable still in effect does not carry over into
		// the next module.
		MainContainer.DisableTouch(false);
	}

	public override void OnModuleReturned(string lastModule)
	{
		focusNext = (lastModule == "module_get_new_card");
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> notificationList = base.ListNotificationInterests();

		notificationList.Add("module_halloween");
		notificationList.Add("module_halloween_refresh_req");
		notificationList.Add("module_halloween_refresh_rep");
		notificationList.Add("module_halloween_flip_req");
		notificationList.Add("module_halloween_flip_rep");
		notificationList.Add("module_halloween_help");
		notificationList.Add("module_halloween_back");
		notificationList.Add("result_error_pop_finished");

		return notificationList;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch(notification.Name)
		{
			case "module_halloween":
				mInnerInfo = notification.Body as FestivalInfoVO;
				mInnerView.SetContent(mInnerInfo);

				// The module is pushed only when it is not already active; an active module just
				// has its data refreshed.
				if(!isActive)
				{
					Push(false);
				}
				break;
			case "module_halloween_refresh_req":
				// With too few gems the player is sent to buy gems instead; for example 40 gems
				// against a cost of 50 opens the purchase. Without info the request is sent
				// unchecked.
				if(mInnerInfo != null && PlayerInfoProxy.Instance().GetResourceByName("gems") < mInnerInfo.refreshCostGems)
				{
					SendNotification("module_buy_gems");
				}
				else
				{
					FestivalProxy.Instance.RefreshHalloween();
				}
				break;
			case "module_halloween_refresh_rep":
				mInnerView.SetRewardContent(notification.Body as FestivalInfoVO, false);
				break;
			case "module_halloween_flip_req":
				if(mInnerInfo != null && PlayerInfoProxy.Instance().GetResourceByName("gems") < mInnerInfo.gemCost)
				{
					SendNotification("module_buy_gems");
				}
				else
				{
					// The body must be a boxed int that identifies the item to flip.
					FestivalProxy.Instance.FlipHalloweenItem((int)notification.Body);
				}
				break;
			case "module_halloween_flip_rep":
				// Kept so that FocusNextReward can continue this round after the new-card module
				// returns.
				mInnerFlip = notification.Body as FestivalFlipVO;
				mInnerView.FlipItems(mInnerFlip);
				break;
			case "module_halloween_help":
				SendNotification("module_feature_help", HelpPages.HELP_TYPE.FESTIVAL);
				break;
			case "module_halloween_back":
				SendNotification("sideBarClick", "module_home");
				break;
			case "result_error_pop_finished":
				var vo = notification.Body as BaseVO;
				// Only code 10660 returns to home; any other error leaves the module open.
				if(vo.code == 10660)
				{
					SendNotification("sideBarClick", "module_home");
				}
				break;
		}
	}
}
