/*
 * Runs the small-arena screen. Awake creates the reward, ranking and refresh dialogs, the might
 * pool and the header under this object. Start then gives the three dialogs the shared
 * actionHandler and hides them. SetContent stores the room data and fills the rival cards, labels
 * and chain-bonus timer; ShowRefreshPrompt and OnRewardsClick later read that stored data. Each
 * timer beat repaints the countdown and clears the bonus at zero, while battle and item clicks go
 * to actionHandler as named actions.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

public class SmallArenaView : MonoBehaviour {
	public PrivetorLab.Core.IActionHandler actionHandler;

	public ArenaRivalListItem rivalPrefab;

	public PVPRewardDialog rewardPrefab;
	PVPRewardDialog rewardDlg;
	public PVPRankingDialog rankingPrefab;
	PVPRankingDialog rankingDlg;

	public ArenaMightPool mightPoolPrefab;
	public ArenaMightPool mightPool;

	public ArenaTopInfo headerInfoPrefab;
	ArenaTopInfo headerInfo;

	public RefreshPrompt refreshDlgPrefab;
	RefreshPrompt refreshDlg;

	//lables and others
	public GameObject go_container;

	public UILabel lb_name;
	public UILabel lb_leftTimes;
	public UILabel lb_peroid;
	public UILabel lb_points;
	public UILabel lb_rank;
	public UILabel lb_win;
	public UILabel lb_lost;
	public UILabel lb_streak;
	public UILabel lb_chainBouns;
	public UILabel lb_chainTimer;
	public UILabel lb_StreakTip;
	public UISprite sp_addBonus;
	
	public UISprite sp_streakIcon;
	public DownCounting go_timer;
	public GameObject go_clicker;

	public GameObject go_list;
	/// <summary>
	/// Pool of rival cards that only grows; SetRivals reuses cards by index and adds more when a
	/// longer rival array arrives.
	/// </summary>
	List<ArenaRivalListItem> rivalItems = new List<ArenaRivalListItem>();

	/// <summary>
	/// Last room passed to SetContent; it is null until SetContent runs.
	/// </summary>
	FightingRoomVO data;

	void Awake()
	{
		rewardDlg = Instantiate(rewardPrefab) as PVPRewardDialog;
		rewardDlg.transform.parent = transform;
		rewardDlg.transform.localPosition = new Vector3(200, -60, -500);
		rewardDlg.transform.localScale = new Vector3(1, 1, 1);

		rankingDlg = Instantiate(rankingPrefab) as PVPRankingDialog;
		rankingDlg.transform.parent = transform;
		rankingDlg.transform.localPosition = new Vector3(200, -60, -500);
		rankingDlg.transform.localScale = new Vector3(1, 1, 1);

		refreshDlg = Instantiate(refreshDlgPrefab) as RefreshPrompt;
		refreshDlg.transform.parent = transform;
		refreshDlg.transform.localPosition = new Vector3(200, -60, -500);
		refreshDlg.transform.localScale = new Vector3(1, 1, 1);

		mightPool = Instantiate(mightPoolPrefab) as ArenaMightPool;
		mightPool.transform.parent = transform;
		mightPool.transform.localScale = Vector3.one;
		mightPool.gameObject.SetActive(false);

		headerInfo = Instantiate(headerInfoPrefab) as ArenaTopInfo;
		headerInfo.transform.parent = transform;
		headerInfo.transform.localPosition = new Vector3(0, 0, -1);
		headerInfo.transform.localScale = new Vector3(1, 1, 1);

		go_timer.updateHandler += OnChainTimerBeat;
	}

	// Use this for initialization
	void Start () {
		Utils.BindButtonClickEvent(go_clicker, "OnTimerClick", gameObject);

		// Copies this view's actionHandler into the dialogs created in Awake; a value assigned to
		// actionHandler after Start does not reach them.
		rankingDlg.actionHandler = actionHandler;
		refreshDlg.actionHandler = actionHandler;
		rewardDlg.actionHandler = actionHandler;

		rankingDlg.gameObject.SetActive(false);
		rewardDlg.gameObject.SetActive(false);
		refreshDlg.gameObject.SetActive(false);
	}

	public void ShowContainer (bool bShow)
	{
		go_container.gameObject.SetActive (bShow);
	}

	public void tryCloseRankingDialog()
	{
		if (rankingDlg.gameObject.activeSelf) {
			rankingDlg.gameObject.SetActive(false);
		}
	}

	public void SetContent(FightingRoomVO vo)
	{
		ShowContainer (true);

		data = vo;

		ArenaRivalItemVO[] rivals = vo.rivals;
		SetRivals(rivals, vo.smallArena.isGlobal);

		SmallArenaVO arena = vo.smallArena;

		Utils.SetLabel(lb_name, arena.name);
		// Global arenas get a larger yellow title followed by " (", the GlobalArena.name text and
		// ")"; other arenas reset the label to the smaller white style, since the same label is
		// reused across calls.
		if (arena.isGlobal) {
			lb_name.transform.localScale = new Vector3(28, 28, 1);
			lb_name.color = Color.yellow;

			lb_name.text += " (" + DataStr.getString("GlobalArena.name") + ")";
		} else {
			lb_name.transform.localScale = new Vector3(24, 24, 1);
			lb_name.color = Color.white;
		}

		// A max count of zero or less hides the remaining-battles label; otherwise, e.g., 3 left
		// of 5 formats as "3/5" inside the Arena.DayTimes.01 text.
		bool bValidTimes = arena.battleMaxCount > 0;
		lb_leftTimes.gameObject.SetActive(bValidTimes);
		if (bValidTimes)
		{
			string sDayTimes = string.Format("{0}/{1}", arena.battleLeftCount, arena.battleMaxCount);
			Utils.SetLabel(lb_leftTimes, DataStr.getString("Arena.DayTimes.01", sDayTimes));
		}


		Utils.SetLabel(lb_points, arena.points);
		// Negative ranks are clamped, so -1 shows as 0.
		Utils.SetLabel(lb_rank, Mathf.Max(0,arena.rank));
		Utils.SetLabel(lb_win, arena.win);
		Utils.SetLabel(lb_lost, arena.fail);

		Utils.SetLabel(lb_chainBouns, "+" + arena.streakBonus + "%");
		Utils.SetLabel(lb_chainTimer, string.Empty);

		string cStreak = DataStr.getString("Arena.streak") + " " + arena.streak;
		Utils.SetLabel(lb_streak, cStreak);

		string sPeroid = Utils.FormatDowncount(vo.smallArena.downCount, false);
		Utils.SetLabel (lb_peroid, sPeroid);

		OnUsingItem(arena.chainEnd);

		headerInfo.SetContent (true, true);
	}

	/// <summary>
	/// A positive chainEnd loads the timer and paints the label at once; zero or less hides the
	/// timer label and overwrites the bonus with "+0%". OnChainTimerBeat calls this with 0 when the
	/// countdown runs out.
	/// </summary>
	public void OnUsingItem (int chainEnd)
	{
		bool bValidTimer = chainEnd > 0;
		lb_chainTimer.gameObject.SetActive(bValidTimer);
		if (bValidTimer)
		{
			go_timer.timeSecs = chainEnd;
			_UpdateTimer();
		}

		if(!bValidTimer)
		{
			Utils.SetLabel(lb_chainBouns, "+0%");
		}
	}

	public void SetRivals(ArenaRivalItemVO[] rivals, bool isglobal)
	{
		// Only missing cards are created, each 261 units right of the previous, so the third rival
		// (idx 2) sits at x 522; each new card is subscribed to OnBattle once, here.
		if (rivalItems.Count < rivals.Length) {
			int idx = rivalItems.Count;
			while (idx < rivals.Length)
			{
				ArenaRivalItemVO vo = rivals[idx];
				ArenaRivalListItem item = Instantiate(rivalPrefab) as ArenaRivalListItem;
				item.transform.parent = go_list.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(idx * 261, 0, 0);
				item.SetContent(vo, isglobal);

				item.battleClickHandler += OnBattle;
				rivalItems.Add(item);
				idx++;
			}
		}
		
		// One flag sets visibility for the whole pool: every pooled card is shown when the array
		// has any rival, and all are hidden when it is empty.
		bool bHasRival = rivals.Length != 0;
		foreach(ArenaRivalListItem item in rivalItems)
		{
			item.gameObject.SetActive(bHasRival);
		}

		int first = 0;
		// Fills cards by index, so card i shows rivals[i]; cards past the array length keep their
		// earlier content.
		foreach(ArenaRivalItemVO vo in rivals)
		{
			rivalItems[first++].SetContent(vo, isglobal);
		}
		
	}

	public void ShowRankingDlg(ArenaRankingListVO vo)
	{
		rankingDlg.setList (vo, string.Empty);
	}

	public void ShowRefreshPrompt()
	{
		refreshDlg.ShowDlg (data.smallArena);
	}

	public void OnChainTimerBeat(object sender, SimpleEventArgs args)
	{
		_UpdateTimer();
		if(go_timer.timeSecs == 0)
		{
			OnUsingItem(0);
		}
	}

	/// <summary>
	/// Repaints the countdown and colors it red below 3600 remaining, e.g. 3599 is red and 3600
	/// cyan.
	/// </summary>
	void _UpdateTimer()
	{
		Utils.SetLabel(lb_chainTimer, go_timer.GetFormatTimerWithDay());
		lb_chainTimer.color = go_timer.timeSecs < 3600 ? Color.red : Color.cyan;
	}

	public void OnBattle(object sender, SimpleEventArgs args)
	{
		ArenaRivalItemVO vo = args.data as ArenaRivalItemVO;
		actionHandler.handleAction("ac_battle", vo, sender);
	}

	public void OnRewardsClick()
	{
		rewardDlg.ShowArenaRewards (data.smallArena);
	}

	public void closeRewardDialog()
	{
		rewardDlg.show(false);
	}

	/// <summary>
	/// Bound to go_clicker in Start; sends the action with no payload.
	/// </summary>
	public void OnTimerClick()
	{
		actionHandler.handleAction ("ac_use_item_1day", null, this);
	}
}
