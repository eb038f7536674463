/*
 * Mediates the tournament arena module. enter_tournament stores the arena data that the reward,
 * rank, vs-player and refresh branches later read, and pushes or re-shows the module. Other
 * notifications are routed by arena id to the 3v3 path, the random-arena proxy or TournamentProxy.
 * Opening the multi-deck editor clears canRefresh, which blocks refresh until the next
 * enter_tournament. Confirming the view's refresh prompt reaches _3v3Refresh, which asks
 * TournamentProxy to refresh.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

public class TournamentArenaMediator : ModuleMediator {
	
	public const string NAME="TournamentArena";
	
	private TournamentArenaVO data;
	private bool canRefresh = false;

	public TournamentArenaMediator(TournamentArenaView view) : base(TournamentArenaMediator.NAME, view) {
		view.OnRefreshEvent += _3v3Refresh;
	}

	public override IList<string> ListNotificationInterests() {
		IList<string> lst = base.ListNotificationInterests();
		lst.Add("enter_tournament");
		lst.Add("tournament_vs_player");
		lst.Add("module_option_tournament_rewards");
		lst.Add("tournament_3v3_rewards_show");
		lst.Add("module_option_tournament_rank");
		lst.Add("tournament_ranking_loaded");
		lst.Add("tournament_reset_battle");
		lst.Add("module_option_tournament_refresh");
		lst.Add("result_error_pop_finished");
		lst.Add("module_new_deck_multi_editor");
		lst.Add("tournament_arena_enter_arena");
		return lst;
	}

	public override void HandleNotification(INotification notification) {
		base.HandleNotification(notification);
		TournamentArenaView mView = GetInnerView();
		switch(notification.Name) {
		case "enter_tournament":
			data = notification.Body as TournamentArenaVO;
			canRefresh = true;
			if (!isActive) {
				ModuleStackProxy mProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
				// GetModuleName returns this same notification name, so when the module is already
				// on top of the stack it is re-shown instead of pushed again.
				if (mProxy.PeekModule() == GetModuleName()) {
					SendNotification("moduleStackShow", GetModuleName());
				} else {
					Push(false);
				}
				mView.IsRankingShow = false;
			}
			mView.SetContent(data);
			SidebarHandler();
			break;
		case "tournament_vs_player":
			ArenaRivalItemVO rival = notification.Body as ArenaRivalItemVO;
			VersusProxy mVersusProxy = ApplicationFacade.Instance.RetrieveProxy("VersusProxy") as VersusProxy;
			mVersusProxy.rival = rival;
			// Arguments in order: rival uid as text, arena id, 0, rival server id as text, true.
			mVersusProxy.EnterTournamentVSPlayer(new object[5]{
				rival.uid.ToString(),
				data.id,
				0,
				rival.serverId.ToString(),
				true
			});
			break;
		case "module_option_tournament_rewards":
			// The arena id decides where rewards come from: 3v3 and RandomArena request them from
			// their proxies, and any other id shows the rewards already held in data.
			if (data.id == "3v3") {
				TournamentProxy.Instance.Get3v3Reward();
			}
			else if (data.id == "RandomArena") {
				Fenverix.RandomAreana.RandomArenaProxy mRvProxy=Facade.RetrieveProxy("module_random_arena") as Fenverix.RandomAreana.RandomArenaProxy;
				mRvProxy.ReqGetRewards();
			} else {
				mView.ShowRewards(data.rewards);
			}
			break;
		case "tournament_3v3_rewards_show":
			if (isActive) {
				mView.ShowRewards(notification.Body as Tournament3v3RewardsVO);
			}
			break;
		case "module_option_tournament_rank":
			if (data.id == "RandomArena") {
				SendNotification("show_view", RankRewardMediator.RandomArenaConfig());
				(ApplicationFacade.Instance.RetrieveProxy("module_random_arena") as Fenverix.RandomAreana.RandomArenaProxy).ReqGetRank();
			} else {
				(ApplicationFacade.Instance.RetrieveProxy("TournamentProxy") as TournamentProxy).getGlobalArenaRankList(data.id);
			}
			break;
		case "tournament_ranking_loaded":
			ArenaRankingListVO rankVO = notification.Body as ArenaRankingListVO;
			// Ranking results are shown only when this module is on top.
			if (isPeek()) {
				mView.ShowRanking(rankVO);
			}
			break;
		case "module_option_tournament_refresh":
			// All three conditions must hold; 3v3 arenas first show a prompt with time and gem
			// cost, while other arenas refresh at once.
			if (data != null && data.isInLeague && canRefresh) {
				if (data.Is3V3()) {
					RefreshIn3V3();
				} else {
					TournamentProxy mTourProxy = ApplicationFacade.Instance.RetrieveProxy("TournamentProxy") as TournamentProxy;
					mTourProxy.RefreshTournament(true);
				}
			}
			break;
		case "tournament_reset_battle":
			mView.SetBattleTimeCount(notification.Body as TournamentResetTimeCountVO);
			break;
		case "result_error_pop_finished":
			BaseVO vo2 = notification.Body as BaseVO;
			// Codes 10400 through 10404 inclusive retry the refresh path; a failed battle request
			// re-shows this module.
			if (vo2.code >= 10400 && vo2.code <= 10404) {
				SendNotification("module_option_tournament_refresh");
			} else if (vo2.action == "ArenaService.battleTournamentArena") {
				ModuleStackProxy mProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
				SendNotification("moduleStackShow", GetModuleName());
			}
			break;	
		case "module_new_deck_multi_editor":
			// Refresh stays blocked until enter_tournament sets canRefresh again.
			canRefresh = false;
			SendNotification("module_new_deck_editor", new DeckEditVO(DeckEditMode.WheelWar, 0));
			break;
		case "tournament_arena_enter_arena":{
			TournamentProxy.Instance.enterTournamentArena( notification.Body.ToString() );
		}
			break;
		}
	}
	
	private TournamentArenaView GetInnerView()
	{
		return this.ViewComponent as TournamentArenaView;
	} 
	public override string GetModuleName ()
	{
		return "enter_tournament";
	}

	public override void OnModuleSwitchedIn () {
		base.OnModuleSwitchedIn();
		MainContainer.SetOTABackground("bg_pvp", true);
		TournamentArenaView mView = ViewComponent as TournamentArenaView;
		mView.UpdateSideBar();
		SidebarHandler();
	}

	public override void OnModuleSwitchedOut () {
		base.OnModuleSwitchedOut();
	}

	public override void OnModuleReturned (string lastModule) {
		base.OnModuleReturned(lastModule);
		(ViewComponent as TournamentArenaView).RefreshTournament(false);
	}

	public void RefreshIn3V3()
	{
		RefreshData mData = data.refreshData;
		// Remaining time is refreshTime minus the whole seconds since timeStamp on the realtime
		// clock. For example, refreshTime 600, timeStamp 100 and now 130.7 give 600 - 30 = 570.
		// The result is not clamped at zero.
		int remain = mData.refreshTime - Mathf.FloorToInt((Time.realtimeSinceStartup - mData.timeStamp));
		GetInnerView().ShowRefreshPrompt(remain, mData.refreshGems);
	}

	private void _3v3Refresh(bool btnOk)
	{
		if (btnOk) {
			TournamentProxy mTourProxy = ApplicationFacade.Instance.RetrieveProxy("TournamentProxy") as TournamentProxy;
			mTourProxy.RefreshTournament(true);
		}
	}
	
	private void SidebarHandler()
	{
		// Keys off the proxy's lastArenaId, not data.id: RandomArena swaps the refresh-rivals
		// entry for the cancel entry, and every other id does the reverse.
		string id = (Facade.RetrieveProxy("TournamentProxy") as TournamentProxy).lastArenaId;
		if (id == "RandomArena") {
			SendNotification("hideSideToolBarByTag", "refresh_rivals");
			SendNotification("showSideToolBarByTag", "random_arena_cancel");
		} else {
			SendNotification("showSideToolBarByTag", "refresh_rivals");
			SendNotification("hideSideToolBarByTag", "random_arena_cancel");
		}
	}
}
