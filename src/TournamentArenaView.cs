/*
 * Drives the tournament arena screen for one TournamentArenaVO. SetContent stores the data, then
 * fills the player stats, switches between the rival list and the enrolment panel, starts the
 * countdowns and shows the ticket count. Three DownCounting timers feed label handlers, and the
 * refresh timer asks TournamentProxy for a refresh when it reaches zero. The reward, 3v3 reward,
 * ranking and legend dialogs are created once in Awake and afterwards only shown or hidden, so
 * Awake must run before any Show method. Button handlers pass the arena id to TournamentProxy or
 * open PaymentProxy, and a "RandomArena" id swaps the stats panel for randomArenaInfo.
 */
using System;
using System.Collections.Generic;
using PrideRo;
using UnityEngine;

public class TournamentArenaView : MonoBehaviour
{
    public GameObject nodeNormal;
    public GameObject updateButtonNode;
    public UIImageButton btnUpdate;
    public UILabel labelATK;
    public UILabel labelHP;
    public UILabel labelDeckRank;
    public OTA_UITexture[] comboIcons;

    public GameObject nodeWheelWar;
    public UILabel[] labelDeckRanks;
    public GameObject editPrompt;

    public TournamentRivalItem rivalPrefab;
    public UIGrid rivalParent;

    public TournamentLeagueRequirementView enrollPanel;

    public UILabel labelWin;
    public UILabel labelLose;
    public UILabel labelRank;

    public UILabel labelFightCount;

    public GameObject nodeTicket;
    public OTA_UITexture otaTicket;
    public UILabel labelTicket;

    /// <summary>
    /// Last VO passed to SetContent, and null until then. SetPlayerStatus, SetBattleTimeCount and
    /// the click handlers read it without a null check, so SetContent must have run before any of
    /// them.
    /// </summary>
    private TournamentArenaVO data;

    public DownCounting leagueEndCountdown;
    public DownCounting battleCountdown;

    public UILabel labelLeagueName;
    public UILabel labelLeagueCountdown;
    public UILabel labelBattleCountdown;

    public UIImageButton btnResetTimeCount;
    public UILabel labelResetTimeCount;
    public UILabel labelResetTimeCountCost;

    public PVPRewardDialog rewardPrefab;
    private PVPRewardDialog rewardDlg;

    public PVPRewardDialog reward3v3Prefab;
    private PVPRewardDialog reward3v3Dlg;

    public PVPRankingDialog rankingPrefab;
    private PVPRankingDialog rankingDlg;

    /// <summary>
    /// Pool of rival rows that Utils.SetListContent reuses in SwitchEnrollOrRival;
    /// UpdateBattleTimeCount walks it to enable or disable each row's battle button and skips null
    /// entries.
    /// </summary>
    public List<TournamentRivalItem> rivalList = new List<TournamentRivalItem>();

    public UISprite sprLeagueBG;
    public UISprite sprLeagueFrame;

    public DownCounting refreshTournamentCountDown;

    /// <summary>
    /// Value loaded into refreshTournamentCountDown.timeSecs each time the counter is armed or a
    /// refresh is requested, so with 120 the next automatic refresh comes only after the counter
    /// has counted 120 down to zero again.
    /// </summary>
    public int tournamentRefreshTime = 120;

    CommonDialog legendDialog;
    public CommonDialog legendDialogPrefab;
    public Tournament3v3Dialog legend3v3Dialog;

    public RefreshPrompt refreshPromptPrefab;

    public GameObject go_info;
    public RA_TournamentInfo randomArenaInfo;

    /// <summary>
    /// Builds the three PVP dialogs once as children of this view, all at the same local position
    /// with z at -500, and hides them. The legend dialog is added through Utils.AddChild and also
    /// starts hidden, and later Show calls only toggle these instances.
    /// </summary>
    private void Awake()
    {
        rewardDlg = Instantiate(rewardPrefab) as PVPRewardDialog;
        rewardDlg.transform.parent = transform;
        rewardDlg.transform.localPosition = new Vector3(200f, -60f, -500f);
        rewardDlg.transform.localScale = new Vector3(1, 1, 1);
        rewardDlg.gameObject.SetActive(false);

        reward3v3Dlg = Instantiate(reward3v3Prefab) as PVPRewardDialog;
        reward3v3Dlg.transform.parent = transform;
        reward3v3Dlg.transform.localPosition = new Vector3(200f, -60f, -500f);
        reward3v3Dlg.transform.localScale = new Vector3(1, 1, 1);
        reward3v3Dlg.gameObject.SetActive(false);

        rankingDlg = Instantiate(rankingPrefab) as PVPRankingDialog;
        rankingDlg.transform.parent = transform;
        rankingDlg.transform.localPosition = new Vector3(200f, -60f, -500f);
        rankingDlg.transform.localScale = new Vector3(1, 1, 1);
        rankingDlg.gameObject.SetActive(false);

        legendDialog = Utils.AddChild<CommonDialog>(transform, legendDialogPrefab, true);
        legendDialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// A null VO leaves the view as it was. Data has to be stored first, because SetPlayerStatus,
    /// SwitchEnrollOrRival and the update calls below all read it.
    /// </summary>
    public void SetContent(TournamentArenaVO vo)
    {
        if (vo == null)
        {
            return;
        }

        data = vo;

        labelLeagueName.text = data.name;
        // The battle countdown label and the reset button are for league members only;
        // UpdateBattleTimeCount narrows this further later in the same call.
        labelBattleCountdown.gameObject.SetActive(data.isInLeague);
        btnResetTimeCount.gameObject.SetActive(data.isInLeague);

        // Both sprites take the league colour. Outside a league, type 2 is passed instead of
        // data.leagueType, and an id of "3v3" selects the 3v3 colours. The next line keeps the
        // background's RGB but replaces its alpha, so only the frame keeps the colour's own alpha.
        sprLeagueBG.color = sprLeagueFrame.color = TournamentLeagueItemVO.GetLeagueTypeColor((data.isInLeague ? data.leagueType : 2), (data.id == "3v3"));
        sprLeagueBG.color = new Color(sprLeagueBG.color.r, sprLeagueBG.color.g, sprLeagueBG.color.b, 0.6784314f);

        // The counter starts from the remaining league time cut to int, and each tick calls
        // UpdateLeagueRemainTime to redraw the label.
        leagueEndCountdown.timeSecs = (int)data.remainTime;
        leagueEndCountdown.updateHandler += UpdateLeagueRemainTime;

        SetPlayerStatus();
        SwitchEnrollOrRival();

        InitRefreshCountDown();

        // The labels are filled at once instead of waiting for the first counter tick.
        UpdateLeagueRemainTime();
        UpdateBattleTimeCount();
        UpdateSideBar();

        // A positive ticketId marks a ticket arena: the ticket icon and the owned count from
        // ItemProxy are shown. The same test also hides the battle countdown and picks the 3v3
        // legend dialog.
        nodeTicket.SetActive(data.ticketId > 0);

        if (data.ticketId > 0)
        {
            UISprite sprite = null;
            Image_Helper.SetItemTexture(data.ticketId, ref otaTicket, ref sprite);

            ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;

            labelTicket.text = itemProxy.GetItemCount(data.ticketId).ToString();
        }

        // Any legend dialog left open from earlier content is closed on every SetContent.
        legendDialog.gameObject.SetActive(false);
        legend3v3Dialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the side toolbar entry tagged refresh_rivals only while the player is in the league,
    /// and does nothing before SetContent has stored data.
    /// </summary>
    public void UpdateSideBar()
    {
        if (data != null)
        {
            if (data.isInLeague)
            {
                ApplicationFacade.Instance.SendNotification("showSideToolBarByTag", "refresh_rivals");
            }
            else
            {
                ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "refresh_rivals");
            }
        }
    }

    /// <summary>
    /// Shows the legend dialog.
    /// </summary>
    private void OnShowLegend()
    {
        if (data == null)
        {
            return;
        }

        // Ticket arenas use the 3v3 legend dialog, which takes the ticket id; other arenas use the
        // common legend dialog built in Awake.
        if (data.ticketId > 0)
        {
            legend3v3Dialog.gameObject.SetActive(true);
            legend3v3Dialog.SetContent(data.ticketId);
        }
        else
        {
            legendDialog.ShowDialog();
        }
    }

    /// <summary>
    /// Sets the player status.
    /// </summary>
    private void SetPlayerStatus()
    {
        // RandomArena data is cast to the random-arena VO and shown by randomArenaInfo, with the
        // update button forced on and the battle countdown at zero. Other ids hide that panel by
        // passing null and fill the win, streak (into labelLose), fight and rank labels, each
        // showing "-" outside a league.
        if (data.id.Equals("RandomArena"))
        {
            go_info.gameObject.SetActive(false);
            randomArenaInfo.SetContent (data as Fenverix.RandomAreana.BattleFiedlVO);
			this.btnUpdate.isEnabled = true;
			battleCountdown.timeSecs = 0;
        }
        else
        {
			go_info.gameObject.SetActive(true);
			randomArenaInfo.SetContent(null);
            labelWin.text = data.isInLeague ? data.win.ToString() : "-";
            labelLose.text = data.isInLeague ? data.streak.ToString() : "-";
            // The fight count reads as remaining over maximum, e.g. 3 left of 5 gives "3/5".
            labelFightCount.text = data.isInLeague ? data.battleLeftCount.ToString() + "/" + data.battleMaxCount.ToString() : "-";
            labelRank.text = data.isInLeague ? data.rank.ToString() : "-";
            // The cooldown starts from recoverRemain cut to int and redraws through
            // UpdateBattleTimeCount on each tick.
            battleCountdown.timeSecs = (int)data.recoverRemain;
            battleCountdown.updateHandler += UpdateBattleTimeCount;
        }

        // A roundsAtk of 1 selects the wheel-war layout, with one label per entry in atkDeckRanks
        // and labels past the array left blank. For example, three labels and two ranks leave the
        // third empty. The edit prompt appears when there are no ranks at all.
        if (data.roundsAtk == 1)
        {
            for(int i = 0; i < labelDeckRanks.Length; i++)
            {
                labelDeckRanks[i].text = (data.atkDeckRanks != null && i < data.atkDeckRanks.Length ? data.atkDeckRanks[i]  : string.Empty);
            }

            editPrompt.SetActive(data.atkDeckRanks == null || data.atkDeckRanks.Length <= 0);
        }
        else
        {
            // Outside a league, the player's own deck ATK, HP and rank from PlayerInfoProxy are
            // shown instead of the league values.
            labelATK.text = (data.isInLeague ? data.ATK.ToString() : PlayerInfoProxy.Instance().data.deckATK.ToString());
            labelHP.text = (data.isInLeague ? data.HP.ToString() : PlayerInfoProxy.Instance().data.deckHP.ToString());
            labelDeckRank.text = DeckRankUtil.GetDeckRank(data.isInLeague ? data.deckRank : PlayerInfoProxy.Instance().data.deckRank);

            SetPlayerCombos();

            btnUpdate.isEnabled = data.canUpdate;
            updateButtonNode.gameObject.SetActive(data.isInLeague);
        }

        // Exactly one of the two layouts is visible, chosen by the same roundsAtk test as above.
        nodeNormal.SetActive(data.roundsAtk != 1);
        nodeWheelWar.SetActive(data.roundsAtk == 1);
    }

    /// <summary>
    /// Copies the remaining battles and recovery time from a reset reply into the stored data, then
    /// reruns SetPlayerStatus, which restarts battleCountdown from the new recoverRemain.
    /// SetContent must have stored data first.
    /// </summary>
    public void SetBattleTimeCount(TournamentResetTimeCountVO vo)
    {
        data.battleLeftCount = vo.battleLeftCount;
        data.recoverRemain = vo.recoverRemain;
        SetPlayerStatus();
    }

    /// <summary>
    /// Filters the stored combos through CardUtils, writes the result back into data, then fills
    /// the four fixed icon slots in order. Slots past the combo count stay hidden, e.g. two combos
    /// show slots 0 and 1 only. comboIcons needs at least four entries.
    /// </summary>
    private void SetPlayerCombos()
    {
        data.combos = CardUtils.FilterCombos(data.combos);

        for (int i = 0; i < 4; i++)
        {
            OTA_UITexture icon = comboIcons[i];
            icon.gameObject.SetActive(false);

            if (data != null && data.combos != null && i < data.combos.Length)
            {
                icon.SetComboIcon(data.combos[i].skill.ToString());
                icon.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides the ranking dialog and detaches the refresh handler, so no automatic refresh runs
    /// while the view is inactive; the next SetContent attaches it again.
    /// </summary>
    private void OnDisable()
    {
        rankingDlg.gameObject.SetActive(false);
        UnregisterCountDownEvent();
    }

    /// <summary>
    /// Switchs the enroll or rival.
    /// </summary>
    private void SwitchEnrollOrRival()
    {
        // League members see the rival grid; others see the enrolment panel with the league
        // requirements and a description built from the league name.
        rivalParent.gameObject.SetActive(data.isInLeague);
        enrollPanel.gameObject.SetActive(!data.isInLeague);

        if (data.isInLeague)
        {
            // Reuses the rows in rivalList for data.rivals, sets each one up with isglobal true,
            // then asks the grid to lay them out again.
            Utils.SetListContent<TournamentRivalItem, ArenaRivalItemVO>(rivalPrefab, rivalParent.transform, rivalList, data.rivals,
                delegate(int index, TournamentRivalItem item, ArenaRivalItemVO itemData)
                {
                    item.SetContent(itemData, true);
                });
			rivalParent.repositionNow = true;
        }
        else
        {
            enrollPanel.ShowDialog(data.requires, DataStr.getString("ga.league.desc", data.name));
        }
    }

    /// <summary>
    /// Restarts the refresh counter before asking TournamentProxy for new data, so a manual refresh
    /// also puts off the next automatic one; bGetNewRivel is passed on unchanged.
    /// </summary>
    public void RefreshTournament(bool bGetNewRivel = true)
    {
        refreshTournamentCountDown.timeSecs = tournamentRefreshTime;
        TournamentProxy proxy = ApplicationFacade.Instance.RetrieveProxy("TournamentProxy") as TournamentProxy;
        proxy.RefreshTournament(bGetNewRivel);
    }

    /// <summary>
    /// 3v3 arenas get no automatic refresh; all others load tournamentRefreshTime and attach
    /// CountDownBeatHandler.
    /// </summary>
    private void InitRefreshCountDown()
    {
        if(!data.Is3V3())
        {
            refreshTournamentCountDown.timeSecs = tournamentRefreshTime;
            refreshTournamentCountDown.updateHandler += CountDownBeatHandler;
        }
    }

	int timer;
	/// <summary>
	/// On each tick, once the counter is at or below zero, RefreshTournament reloads it, so the
	/// refresh repeats every time the counter runs out.
	/// </summary>
	void CountDownBeatHandler(System.Object sender, SimpleEventArgs args)
    {
		timer++;
        if (refreshTournamentCountDown.timeSecs <= 0)
        {
            RefreshTournament();
        }
    }

	void TestWindow (int winId)
	{
		GUILayout.Label(string.Format("<size={0}>{1}</size>", UIRoot.screenWidth * 0.015f, timer), new GUILayoutOption[] { });
	}

    private void UnregisterCountDownEvent()
    {
        refreshTournamentCountDown.updateHandler -= CountDownBeatHandler;
    }

    /// <summary>
    /// The optional parameters let this method serve both as a DownCounting handler and as a direct
    /// call.
    /// </summary>
    private void UpdateLeagueRemainTime(System.Object sender = null, SimpleEventArgs e = null)
    {
        labelLeagueCountdown.text = Utils.FormatDowncount(leagueEndCountdown.timeSecs);
    }

    /// <summary>
    /// Returns early outside a league. The countdown label and the reset button appear when a
    /// cooldown is running or no battles remain, but never for ticket arenas. Rivals can be fought
    /// only with battles left and no cooldown, e.g. 2 battles left with 30 seconds of cooldown
    /// disables every row.
    /// </summary>
    private void UpdateBattleTimeCount(System.Object sender = null, SimpleEventArgs e = null)
    {
        if (data == null || !data.isInLeague)
        {
            return;
        }
        labelBattleCountdown.gameObject.SetActive((battleCountdown.timeSecs > 0 || data.battleLeftCount <= 0) && data.ticketId <= 0);
        btnResetTimeCount.gameObject.SetActive((battleCountdown.timeSecs > 0 || data.battleLeftCount <= 0) && data.ticketId <= 0); ;
        foreach (TournamentRivalItem item in rivalList)
        {
            if (item != null)
            {
                item.SetCanBattle(data.battleLeftCount > 0 && battleCountdown.timeSecs <= 0);
            }
        }

        // Having no battles left takes precedence over a running cooldown; the button then buys
        // battles at resetCountCost. Otherwise, during a cooldown, it clears the cooldown at
        // resetTimeCost. With battles left and no cooldown, the labels keep their last text.
        if (data.battleLeftCount <= 0)
        {
            labelBattleCountdown.text = DataStr.getString("ga.league.restorebattles");
            labelResetTimeCount.text = DataStr.getString("common.button.buy");
            labelResetTimeCountCost.text = data.resetCountCost.ToString();
        }
        else if (battleCountdown.timeSecs > 0)
        {
            labelBattleCountdown.text = DataStr.getString("ga.league.cd") + battleCountdown.GetFormatTimer();
            labelResetTimeCount.text = DataStr.getString("ga.league.clearcd");
            labelResetTimeCountCost.text = data.resetTimeCost.ToString();
            btnResetTimeCount.isEnabled = true;
        }

        // The cost turns red when the player's gems fall short of the cost IsGemEnough chooses.
        labelResetTimeCountCost.color = IsGemEnough() ? Color.white : Color.red;
    }

    /// <summary>
    /// While battleCountdown is running, compares the gems resource with the cooldown-clearing
    /// cost; otherwise it compares with the buy-battles cost. For example, 50 gems against a
    /// resetTimeCost of 80 during a cooldown returns false.
    /// </summary>
    private bool IsGemEnough()
    {
        int gems = PlayerInfoProxy.Instance().GetResourceByName("gems");
        return battleCountdown.timeSecs > 0 ? gems >= data.resetTimeCost : gems >= data.resetCountCost;
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    /// <summary>
    /// Plays the tap sound and asks TournamentProxy to enrol in the arena with the stored id.
    /// </summary>
    public void OnClickEnroll()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        TournamentProxy proxy = ApplicationFacade.Instance.RetrieveProxy("TournamentProxy") as TournamentProxy;
        proxy.EnrollTournamentArena(data.id);
    }

    /// <summary>
    /// Requests the wheel-war party for the stored arena id through TournamentProxy.
    /// </summary>
    public void OnClickEdit()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        TournamentProxy proxy = ApplicationFacade.Instance.RetrieveProxy("TournamentProxy") as TournamentProxy;
        proxy.GetWheelWarParty(data.id);
    }

    /// <summary>
    /// Shows the ranking dialog built in Awake and fills it in "tournament" mode.
    /// </summary>
    public void ShowRanking(ArenaRankingListVO rVO)
    {
        rankingDlg.gameObject.SetActive(true);
        rankingDlg.setList(rVO, "tournament");
    }

    /// <summary>
    /// Reads and sets only the ranking dialog's own active flag, not its parents' state.
    /// </summary>
    public bool IsRankingShow
    {
        get
        {
            return rankingDlg.gameObject.activeSelf;
        }
        set
        {
            rankingDlg.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Overloads pick the dialog by VO type: this one for regular tournament rewards, the next one
    /// for 3v3 rewards.
    /// </summary>
    public void ShowRewards(TournamentRewards vo)
    {
        rewardDlg.gameObject.SetActive(true);
        rewardDlg.ShowTournamentRewards(vo);
    }

    public void ShowRewards(Tournament3v3RewardsVO vo)
    {
        reward3v3Dlg.gameObject.SetActive(true);
        reward3v3Dlg.ShowTournament3v3Rewards(vo);
    }

    /// <summary>
    /// With enough gems, the reset request goes to TournamentProxy with the arena id; otherwise the
    /// payment flow opens through PaymentProxy.Payouts with null.
    /// </summary>
    private void OnResetBattle()
    {
        if (IsGemEnough())
        {
            TournamentProxy proxy = ApplicationFacade.Instance.RetrieveProxy("TournamentProxy") as TournamentProxy;
            proxy.ResetTournamentBattleTimeCount(data.id);
        }
        else
        {
            PaymentProxy pProxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
            pProxy.Payouts(null);
        }
    }

    /// <summary>
    /// Callback added to the refresh prompt when the prompt is first created. Delegates are
    /// combined by value, so it must be assigned before the first ShowRefreshPrompt; later
    /// reassignments don't reach the prompt.
    /// </summary>
    public Action<bool> OnRefreshEvent;

    RefreshPrompt refreshPrompt;
    /// <summary>
    /// Creates the prompt on first use as a child of this view at z -400, then reuses it, passing
    /// the countdown and gem cost on each call.
    /// </summary>
    public void ShowRefreshPrompt(int countDown, int gems)
    {
        if (refreshPrompt == null)
        {
            refreshPrompt = NGUITools.AddChild(this.gameObject, refreshPromptPrefab.gameObject).GetComponent<RefreshPrompt>();
            refreshPrompt.transform.localPosition = new Vector3(0, 0, -400);
            refreshPrompt.OnRefreshClickEvent += OnRefreshEvent;
        }

        refreshPrompt.ShowDlg(countDown, gems);
    }
    public System.Action OnUpdateClickEvent;
}
