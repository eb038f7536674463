/*
 * Turns the view's button events into CardPrayerProxy requests and feeds the proxy's reply
 * notifications back into the view. Entering only asks for data; the screen is pushed when the
 * "module_prayer_get_data" reply of type "False" arrives, so it never appears empty. Popping the
 * module releases the proxy, so the next entry requests the data again.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The card prayer screen, opened by "module_prayer_enter" (home button chain): pray for a card
 * over days, invite guild mates to help, pray for theirs, and claim the card when its candles are lit.
 */
public class CardPrayerMediator : ModuleMediator
{
	public new const string NAME = "CardPrayerMediator";

	public CardPrayerMediator(CardPrayerView view) : base(NAME, view)
	{
		view.onChooseClick += () =>
		{
			prayerProxy.GetPrayerCards();
		};
		view.onInviteClick += () =>
		{
			prayerProxy.GetInviteList();
		};
		view.onClaimClick += () =>
		{
			prayerProxy.GetReward();
		};
		view.onStopClick += () =>
		{
			prayerProxy.StopPrayer();
		};
		view.onPrayForOther += (inviteId) =>
		{
			prayerProxy.SendPrayerForOther(inviteId);
		};
		view.prayerCardsView.OnPrayerClick += (card) =>
		{
			prayerProxy.SendChooseCard(card);
			// True is returned as soon as the choice is sent, without waiting for the reply.
			return true;
		};
	}

	public CardPrayerView innerView
	{
		get { return ViewComponent as CardPrayerView; }
	}

	public CardPrayerProxy prayerProxy
	{
		// Looked up from the facade on every access, not cached.
		get { return Facade.RetrieveProxy(CardPrayerProxy.NAME) as CardPrayerProxy; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_pray;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_prayer_enter");
		list.Add("module_prayer_get_data");
		list.Add("module_prayer_get_cards");
		list.Add("module_prayer_get_invite_list");
		list.Add("module_prayer_send_invite");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_prayer_enter":
				// No push here: the module is shown by the data reply.
				prayerProxy.GetCardPrayerData();
				break;
			case "module_prayer_get_data":
				// type "False": the answer of entering, "True": a refresh after an action
				if (notification.Type == bool.FalseString && !isActive)
				{
					// A "True" refresh arriving while the module is inactive updates the view
					// without showing it.
					Push(false);
				}
				innerView.SetContent(notification.Body as PrayerDataVo);
				break;
			case "module_prayer_get_cards":
				innerView.prayerCardsView.ShowView(true);
				// Whether a prayer is running comes from the proxy's current prayerData, not from
				// this notification.
				innerView.prayerCardsView.SetContent(notification.Body as PrayCardsVo, prayerProxy.prayerData.IsPraying());
				break;
			case "module_prayer_get_invite_list":
				innerView.inviteView.SetContent(notification.Body as InviteMembersVo);
				break;
			case "module_prayer_send_invite":
				// An invitation picked elsewhere arrives as the notification body and is sent on
				// to the server by the proxy.
				prayerProxy.SendInviteInfo(notification.Body as PrayerMembers);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.SetDefaultBackGround();
	}

	public override void OnModulePopup()
	{
		base.OnModulePopup();
		// The proxy's prayer state is released as the module is popped.
		prayerProxy.Release();
	}
}
