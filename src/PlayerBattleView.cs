/*
 * Drives the duel screen. Awake routes the list's and popups' callbacks to the public Action
 * fields, which the mediator sets, and Start wires the tab clicks. Every list-filling SetContent
 * goes through Show, which remembers the state and items so ReturnToCache can redraw them later. A
 * knight challenge takes two steps: OnKnightChallenge keeps the opponent and asks for a legality
 * check. RefreshUserInfo then opens the challenge popup, or CheckChallengeLegal drops the
 * opponent.
 */
using UnityEngine;
using System;

/**
 * The player battle (duel) screen: the list of matches, knights or the player's own records (PlayerBattleCollect),
 * and the bet, challenge, history and reward popups. Talks to PlayerBattleMediator through its actions.
 */
public class PlayerBattleView : MonoBehaviour
{
	public PlayerBattleCollect collect;
	public PlayerBattleBatView batView;
	public PlayerBattleChallengeView challengeView;
	public PlayerBattleHistoryView historyView;
	public PlayerBattleRewardView rewardView;
	public GameObject go_mask;
	public UILabel lab_gem;
	public UILabel lab_gold;
	public GameObject tab_match;
	/** the matches already played */
	public GameObject tab_done;
	public GameObject tab_knight;
	/** the player's matches, bets and reports (PlayerBattleToggleStatus order) */
	public GameObject[] tab_mine;
	/// <summary>
	/// Number of list slots Show fills. With 3 games and itemCount 5, slots 0–2 get games and slots
	/// 3–4 get null. Items past the last slot are not shown.
	/// </summary>
	public int itemCount = 5;

	public Action<bool> OnGetMatchAction;
	public Action<PlayerBattleToggleStatus> GetMyMatchAction;
	public Action<int> OnBattleAction;
	public Action<PlayerBattleBatVo> OnChallengeAction;
	public Action<PlayerBattleBatVo> OnBettingAction;
	public Action<int> OnRecordBattleAction;
	public Action<PlayerBattleSiglePlayerInfoVo> OnHistoryAction;
	public event Action<int> RewardToggleSelected;

	/// <summary>
	/// Filled by collect.AttachGameTick through ref, then called by OnGameTick.
	/// </summary>
	Action collectTick;
	PlayerBattleViewState state = PlayerBattleViewState.Match;
	/// <summary>
	/// The last list passed to Show; ReturnToCache replays it.
	/// </summary>
	object[] shown;
	/// <summary>
	/// The knight waiting for the server's legality answer; it is cleared on either outcome.
	/// </summary>
	PlayerBattleSiglePlayerInfoVo pendingOpponent;

	void Awake()
	{
		collect.Init(itemCount, itemCount, itemCount);
		collect.AttachGameTick(ref collectTick);
		collect.OnBatButttonClickAction = (match, check) => batView.SetBatContent(match, check);
		collect.OnChallengeAction = OnKnightChallenge;
		// Sends the uid of the match's challenger, so the match must have a challenger.
		collect.OnBattleAction = (vo) => Call(OnBattleAction, vo.challenger.uid);
		collect.OnCheckHistroyAction = (player) => Call(OnHistoryAction, player);
		collect.OnReocordAction = (matchId) => Call(OnRecordBattleAction, matchId);
		historyView.OnRecordAction = (matchId) => Call(OnRecordBattleAction, matchId);
		batView.OnConfirmClickEvent = (bat) => Call(OnBettingAction, bat);
		challengeView.OnChallengeAction = (bat) => Call(OnChallengeAction, bat);
		rewardView.PageToggleSelected += (page) =>
		{
			if (RewardToggleSelected != null)
			{
				RewardToggleSelected((int)page);
			}
		};
		// the reward popup stays closed until the side bar asks for it
		rewardView.gameObject.SetActive(false);
	}

	void Start()
	{
		// true asks for the matches not started yet, false for the finished ones.
		UIEventListener.Get(tab_match).onClick = (go) => Call(OnGetMatchAction, true);
		UIEventListener.Get(tab_done).onClick = (go) => Call(OnGetMatchAction, false);
		UIEventListener.Get(tab_knight).onClick = (go) => ApplicationFacade.Instance.SendNotification("module_player_battle_get_knight_level_info");
		for (int i = 0; i < tab_mine.Length; i++)
		{
			// Copied into a loop-local value so each handler keeps its own tab. A lambda capturing
			// i would read the shared loop variable, which equals tab_mine.Length after the loop.
			PlayerBattleToggleStatus status = (PlayerBattleToggleStatus)i;
			UIEventListener.Get(tab_mine[i]).onClick = (go) => Call(GetMyMatchAction, status);
		}
		UpdateTopStatus();
	}

	/// <summary>
	/// Skips any action the mediator has not set.
	/// </summary>
	static void Call<T>(Action<T> action, T arg)
	{
		if (action != null)
		{
			action(arg);
		}
	}

	/** the matches (getWait: the ones not started yet) */
	public void SetContent(PlayerBattleMatchInfoVo vo, bool getWait)
	{
		// A null answer still redraws the list, with every slot empty.
		Show(PlayerBattleViewState.Match, vo == null ? null : vo.games);
	}

	public void SetContent(PlayerBattlePlayerInfoVo vo)
	{
		if (vo == null)
		{
			return;
		}
		collect.MyPlayerInfo = vo.userinfo;
		collect.ShowKnightItemChallengeButton(true);
		Show(PlayerBattleViewState.KnightLevel, vo.knights);
	}

	public void SetContent(PlayerBattleMineInfo vo, PlayerBattleToggleStatus status)
	{
		if (vo == null)
		{
			return;
		}
		// Pending challenges take precedence: when at least one exists, the games are not shown.
		if (vo.challenges != null && vo.challenges.Length > 0)
		{
			Show(PlayerBattleViewState.Challenge, vo.challenges);
		}
		else
		{
			Show(PlayerBattleViewState.Match, vo.games);
		}
	}

	public void SetSigleContent(PlayerBattleRefreshVo vo, PlayerBattleViewState viewState)
	{
		if (vo == null)
		{
			return;
		}
		// Only the entry that matches viewState is applied; the answer's other fields are ignored.
		switch (viewState)
		{
			case PlayerBattleViewState.Match:
				if (vo.match != null)
				{
					collect.UpdateChangedContent(vo.match);
				}
				break;
			case PlayerBattleViewState.KnightLevel:
				if (vo.player != null)
				{
					collect.UpdateChangedContent(vo.player);
				}
				break;
			case PlayerBattleViewState.Challenge:
				if (vo.challenge != null)
				{
					collect.UpdateChangedContent(vo.challenge);
				}
				break;
		}
		// Rereads gems and gold, which a bet or challenge can change.
		UpdateTopStatus();
	}

	void Show(PlayerBattleViewState viewState, object[] items)
	{
		// Saved before drawing so ReturnToCache can redraw the same tab.
		state = viewState;
		shown = items;
		collect.ResetView(viewState);
		for (int i = 0; i < itemCount; i++)
		{
			object item = items != null && i < items.Length ? items[i] : null;
			collect.SetContent<object>(i, item);
		}
	}

	/** forgets the shown list (all) or only closes the popups */
	public void CleanCache(bool all)
	{
		// Both popups close on every call. Only all also drops the cached list, so a later
		// ReturnToCache draws empty slots in the last state.
		batView.ShowIn(false);
		challengeView.ShowIn(false);
		if (all)
		{
			shown = null;
			historyView.Reset();
		}
	}

	/** shows again the list that was shown before leaving the screen */
	public void ReturnToCache()
	{
		Show(state, shown);
		UpdateTopStatus();
	}

	public void ShowMask(bool show)
	{
		go_mask.SetActive(show);
	}

	public void SetHistory(PlayerBattleSiglePlayerInfoVo player, PlayerBattleMatchInfoVo vo)
	{
		historyView.SetContent(player, vo == null ? null : vo.games);
	}

	/** the player's own duel info; opens the challenge popup when a challenge was being checked */
	public void RefreshUserInfo(PlayerBattleSiglePlayerInfoVo user)
	{
		if (user != null)
		{
			collect.MyPlayerInfo = user;
		}
		// The popup opens once per pending opponent; a user info refresh with nothing pending only
		// updates labels.
		if (pendingOpponent != null)
		{
			challengeView.SetContent(pendingOpponent);
			pendingOpponent = null;
		}
		UpdateTopStatus();
	}

	/** the server refused the challenge */
	public void CheckChallengeLegal()
	{
		// Cleared so a later RefreshUserInfo does not open the popup for a refused opponent.
		pendingOpponent = null;
		ApplicationFacade.Instance.SendNotification("showConfirmation", new ConfirmationVO(DataStr.getString("player_battle_challenge_illegal"), string.Empty, ConfirmationVO.BUTTON_OK));
	}

	public void ShowRewardView()
	{
		// the duel's four pages (PlayerBattleRewardPageType), a titled tab each
		rewardView.SetConfig(new RankRewardConfig
		{
			leftToggleText = new string[] { "duel.rank.title.honor", "duel.rank.title.wealth", "duel.rank.title.betting", "duel.rank.title.wise" },
			descriptionText = new string[] { "duel.rank.desc.honor", "duel.rank.desc.wealth", "duel.rank.desc.betting", "duel.rank.desc.wise" },
			rankPointText = new string[] { "duel.rank.points.honor", "duel.rank.points.wealth", "duel.rank.points.betting", "duel.rank.points.wise" },
		});
		rewardView.ShowIn(true);
	}

	public void UpdateTopStatus()
	{
		// Values come fresh from PlayerInfoProxy on each call, not from a cache in the view.
		PlayerInfoProxy info = PlayerInfoProxy.Instance();
		lab_gem.text = info.GetResourceByName("gems").ToString();
		lab_gold.text = info.GetResourceByName("gold").ToString();
	}

	/** ticks the match and challenge countdowns, once a second */
	public void OnGameTick()
	{
		if (collectTick != null)
		{
			collectTick();
		}
	}

	/** ticks the reward popup */
	public void OtherGameTickAtion()
	{
		// Ticks the reward popup only while it is shown.
		if (rewardView.gameObject.activeSelf)
		{
			rewardView.GameTick();
		}
	}

	void OnKnightChallenge(PlayerBattleSiglePlayerInfoVo opponent)
	{
		pendingOpponent = opponent;
		// Sends the opponent's uid as the body and "True" (bool.ToString) as the type.
		ApplicationFacade.Instance.SendNotification("module_player_battle_check_challenge", opponent.uid, true.ToString());
	}
}
