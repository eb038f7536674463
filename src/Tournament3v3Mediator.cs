/*
 * Mediates the 3v3 tournament module. Enroll and party notifications push the module if needed and
 * route their data to the matching Tournament3v3View page. Edit, reward and help notifications are
 * forwarded to TournamentProxy or sent on as new notifications. canEditParty records whether the
 * last party data allowed editing, and OnModuleSwitchedIn hides the party sidebar entry when it
 * did not.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class Tournament3v3Mediator : GameModuleMediator {
	public const string NAME = "Tournament3v3Mediator";
	private Tournament3v3View mInnerView;
	private bool canEditParty = false;

	public Tournament3v3Mediator(Tournament3v3View view) : base(NAME, view)
	{
		mInnerView = view;
	}

	public override string GetModuleName ()
	{
		return "tournament_3v3";
	}

	public override void OnModuleSwitchedIn ()
	{
		MainContainer.SetBackground("Bg/bg_deck");
		// This flag is read only at switch-in, so a change to canEditParty while the module is
		// already active leaves the sidebar as it is until the next switch-in.
		if (!canEditParty) {
			SendNotification("hideSideToolBarByTag", "3v3.party");
		}
	}

	public override void OnModuleReturned(string lastModule)
	{
		// Returning from the deck editor re-requests the party through TournamentProxy.
		if (lastModule == "module_new_deck_editor") {
			TournamentProxy.Instance.Get3v3Party();
		}
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> lst = base.ListNotificationInterests();
		lst.Add(NotificationEnroll);
		lst.Add(NotificationInvite);
		lst.Add(NotificationParty);
		lst.Add(NotificationEdit);
		lst.Add(NotificationReward);
		lst.Add(NotificationRewardShow);
		lst.Add(NotificationHelp);
		lst.Add("result_error_pop_finished");

		return lst;
	}

	public override void HandleNotification (PureMVC.Interfaces.INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name) {
		case NotificationEnroll:
			canEditParty = false;
			// The module is pushed before the view is filled, so the first enroll or party result
			// also brings the screen up.
			if (!isActive) {
				Push(false);
			}
			mInnerView.SetContent(notification.Body as Tournament3v3EnrollVO);
			break;
		case NotificationInvite:
			mInnerView.UpdateContent(notification.Body as Tournament3v3InviteVO);
			break;
		case NotificationParty:
			Tournament3v3PartyVO vo = notification.Body as Tournament3v3PartyVO;
			canEditParty = vo.canEdit;
			if (!isActive) {
				Push(false);
			}
			mInnerView.SetContent(vo);
			break;
		case NotificationEdit:
			TournamentProxy.Instance.Edit3v3Party();
			break;
		case NotificationReward:
			TournamentProxy.Instance.Get3v3Reward();
			break;
		case NotificationRewardShow:
			// Reward data that arrives while the module is not active is dropped.
			if (isActive) {
				mInnerView.ShowRewards(notification.Body as Tournament3v3RewardsVO);
			}
			break;
		case NotificationHelp:
			SendNotification("module_feature_help", HelpPages.HELP_TYPE.ARENA_3V3);
			break;
		case "result_error_pop_finished": {
				BaseVO vo2 = notification.Body as BaseVO;
				// Only a failed party save sends the deck editor back; this handler ignores other
				// errors.
				if (vo2.action == "PvpFightingService.saveParty") {
					SendNotification("menu_option_deck_editor_back");
				}
			}
			break;
		}
	}

	#region 3v3 Notifications
	const string NotificationEnroll 			= "tournament_3v3_enroll";
	const string NotificationInvite 			= "tournament_3v3_invite";
	const string NotificationParty 				= "tournament_3v3_party";
	const string NotificationEdit 				= "tournament_3v3_edit";
	const string NotificationReward 			= "tournament_3v3_rewards";
	const string NotificationRewardShow 		= "tournament_3v3_rewards_show";
	const string NotificationHelp 				= "tournament_3v3_help";
	#endregion
}
