/*
 * Lists reward tiers for arena, 3v3 tournament, tournament, event and city-fight rankings in one
 * scrolling dialog with two tabs. Each Show method stores its data, activates the dialog and
 * selects a default tab. Each tab handler sets mTag, marks the tab, refreshes the optional
 * NoticeItem heading from mTag and rebuilds the list with _SetRewards. _SetRewards destroys the
 * previous reward rows and stacks new ones downward, with mOffsetY tracking the next free y.
 * Enabling and disabling the dialog toggles the screen mask and the offer tool through OnEnable
 * and OnDisable.
 */
using UnityEngine;
using PrivetorLab.Core;

[AddComponentMenu("CardGame/PVP/PVPRewardDialog")]
public class PVPRewardDialog : MonoBehaviour
{
	public IActionHandler actionHandler;
	
	public PVPBaseItem itemPrefab;
	public RewardsTab tabPrefab;
	public UIDraggablePanel dragPanel;

	private RewardsTab mHeader;
	private string mTag;
	public Transform rewardRoot;
	
	private int mCurrentRank;
	private int mCollectedRewards;
	private int mNumberOfRewards;
	private AllRewardsVO mRewards;
	private Tournament3v3RewardsVO mTournament3v3Data;
	private TournamentRewards mTournamentData;
	private CityEventRankRewardsVO mCityRewards;
	
	private float mOffsetY;
	public bool HasHeader = true;

	public void show(bool show = true)
	{
		// Activating or deactivating the GameObject runs OnEnable or OnDisable, which is where the
		// mask and offer-tool state change.
		gameObject.SetActive(show);
	}
	
	void OnEnable()
	{
		MainContainer.ShowScreenMask(true,false,false);
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view",false);
	}
	
	void OnDisable()
	{
		MainContainer.ShowScreenMask(false);
		MainContainer.HideTooltip();
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view",true);
	}

	public void onCloseClick()
	{
		show(false);
	}
	
	#region PVP
	
	public void ShowArenaRewards(SmallArenaVO vo)
	{
		mCurrentRank = vo.rank;
		mCollectedRewards = vo.GetCollectedNum();
		mNumberOfRewards = vo.GetTotalNum();
		// The rank and counts are read once here; the tab handlers only read these stored values.
		mRewards = vo.rewards;
		
		show(true);
		OnArenaMightClick();
	}
	
	public void OnArenaMightClick()
	{
		mTag = "might";
		
		_MarkTabAsSelected(0);
		_SetArenaNotice();
		
		_SetRewards(mRewards.might);
	}
	
	public void OnArenaRankClick()
	{
		mTag = "rank";
		
		_MarkTabAsSelected(1);
		_SetArenaNotice();
		
		_SetRewards(mRewards.rank);
	}
	
	private void _SetArenaNotice()
	{
		// Mathf.Max makes a negative rank show as 0.
		string title = DataStr.getString("pvp.rewards.title.rank", Mathf.Max(0, mCurrentRank));
		if (mTag == "might")
			title = DataStr.getString("pvp.rewards.title.might", mCollectedRewards, mNumberOfRewards);
		// The description key follows mTag, giving pvp.rewards.desc.might or
		// pvp.rewards.desc.rank.
		string desc = DataStr.getString("pvp.rewards.desc." + mTag);
		
		NoticeItem notice = rewardRoot.GetComponentInChildren<NoticeItem>();
		if (notice != null)
		{
			notice.SetContent(title, desc, true);
		}
	}
    #endregion

    #region Tournament 3v3
    public void ShowTournament3v3Rewards(Tournament3v3RewardsVO vo)
    {
        mTournament3v3Data = vo;

        show(true);
        OnBattleRankClick();
    }

    public void OnBattleRankClick()
    {
        mTag = "battle";

        _MarkTabAsSelected(0);
        _SetTournament3v3Notice();

        _SetRewards(mTournament3v3Data.battle);
    }

    public void OnVictoryRankClick()
    {
        mTag = "victory";

        _MarkTabAsSelected(1);
        _SetTournament3v3Notice();

        _SetRewards(mTournament3v3Data.victory);
    }

    private void _SetTournament3v3Notice()
    {
        string title;
        string desc = null;
        if (mTag == "battle")
        {
            // The battle tab reuses the arena might title, filled with collectedNum and the number
            // of battle tiers.
            title = DataStr.getString("pvp.rewards.title.might", mTournament3v3Data.collectedNum, mTournament3v3Data.battle.Length);
            desc = DataStr.getString("teamLeague.description.reward.battleNumber");
        }
        else
        {
            title = DataStr.getString("pvp.rewards.title.rank", mTournament3v3Data.victoryRank);
            desc = DataStr.getString("teamLeague.description.reward.rank");
        }
        
        NoticeItem notice = rewardRoot.GetComponentInChildren<NoticeItem>();
        if (notice != null)
        {
            notice.SetContent(title, desc, true);
        }
    }
    #endregion //Tournament 3v3

    #region Tournament

    public void ShowTournamentRewards(TournamentRewards vo)
    {
        mTournamentData = vo;
        
        show(true);
        OnDaiyRankClick();
    }
    
    public void OnDaiyRankClick()
    {
        mTag = "daily";
        
        _MarkTabAsSelected(0);
        _SetTournamentNotice();
        
        _SetRewards(mTournamentData.daily);
    }
    public void OnSeasonRankClick()
    {
        mTag = "season";
        
        _MarkTabAsSelected(1);
        _SetTournamentNotice();
        
        _SetRewards(mTournamentData.season);
    }
    
    private void _SetTournamentNotice()
    {
        // Season values are the default, and the daily tab overrides both rank and description.
        int rank = mTournamentData.seasonRank;
        string desc = DataStr.getString("pvp.rewards.desc.rank");
        
        if (mTag == "daily")
        {
            rank = mTournamentData.dailyRank;
            desc = DataStr.getString("ga.rewards.desc.daily");
        }
        
        string title = DataStr.getString("pvp.rewards.title.rank", Mathf.Max(0, rank));
        
        NoticeItem notice = rewardRoot.GetComponentInChildren<NoticeItem>();
        if (notice != null)
        {
            notice.SetContent(title, desc, true);
        }
    }
    #endregion
    
    
    #region Event
    public void ShowDummyRewards(AllRewardsVO vo, int rank)
    {
        mCurrentRank = rank;

        mRewards = vo;
        show(true);
        // Event rewards open on the rank tab only; this method does not set the might counts.
        OnArenaRankClick();
    }
    #endregion
    
    #region CityFight
    public void ShowCityEventRewards(CityEventRankRewardsVO vo, int rank)
    {
        mCityRewards = vo;
        mRewards = null;
        mCurrentRank = rank;
        show(true);
        
        bool hasSolo = vo.hasSolo;
        bool hasGuild = vo.hasGuild;
        // Tab 0 is solo and tab 1 is guild, and the tab for a missing side is disabled. When
        // neither side is present, the guild tab is still opened.
        UITabList.DisableTab(transform, 0, !hasSolo);
        UITabList.DisableTab(transform, 1, !hasGuild);
        
        if (hasSolo)
            OnSoloButtonClick();
        else
            OnAllianceButtonClick();
    }
    
    public void OnAllianceButtonClick()
    {
        _MarkTabAsSelected(1);
        _SetRewards(mCityRewards.rewards_guild);
    }
    
    public void OnSoloButtonClick()
    {
        _MarkTabAsSelected(0);
        _SetRewards(mCityRewards.rewards);
        // Help is hidden only on the solo list; the guild list keeps it.
        _HideHelp();
    }
    #endregion
    
    
    #region Controller
    private void _MarkTabAsSelected(int idx)
    {
        UITabList.MarkAsSelected(transform, idx);
    }
    
    private void _ResetList()
    {
        int count = rewardRoot.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform t = rewardRoot.GetChild(i);
            // Only reward rows are removed, so the NoticeItem and any other children under
            // rewardRoot stay. Destroy takes effect at the end of the frame, so indices do not
            // shift during the loop.
            if (t.GetComponent<PVPRewardItem>() != null)
                Destroy(t.gameObject);
        }
    }
    
    private void _SetRewards(ArenaRewardVO[] rewards)
    {
        _ResetList();
        
        NoticeItem notice = rewardRoot.GetComponentInChildren<NoticeItem>();
        // When a notice is present, the first row starts 180 units down to leave room for it.
        mOffsetY = (notice != null) ? 180 : 0;
        
        int count = rewards.Length;
        for (int i = 0; i < count; i++)
        {
            // itemPrefab is declared as PVPBaseItem, so the prefab must carry a PVPRewardItem for
            // this cast to give a usable item.
            PVPRewardItem item = GameObject.Instantiate(itemPrefab) as PVPRewardItem;
            item.data = rewards[i];
			item.card_Prefab.TouchToOpenCardProfile = true;
            _AddItem(item.transform);
        }
        
        // Scrolls the panel back to its start after the list is rebuilt.
        dragPanel.ResetPosition();
    }
    
    private void _AddItem(Transform t)
    {
        t.transform.parent = rewardRoot;
        t.transform.localScale = Vector3.one;
        t.localPosition = new Vector3(0, -mOffsetY, 0);
        
        float height = NGUIMath.CalculateRelativeWidgetBounds(t).size.y;
        // Rows stack with a 10-unit gap. With a notice, a first row 90 high sits at y -180 and the
        // next at -280.
        mOffsetY += height + 10f;
    }
    
    private void _HideHelp()
    {
        PVPRewardItem[] items = rewardRoot.GetComponentsInChildren<PVPRewardItem>();
        foreach (PVPRewardItem i in items)
        {
            i.ShowHelp(false);
        }
    }
    #endregion
}
