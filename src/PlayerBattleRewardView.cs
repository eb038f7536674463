/*
 * Runs the ranking and reward popup. Page toggles select a page type, and content toggles switch
 * between a paged rank list and a reward list. Selecting a page stores it in the static
 * currentPageType and raises PageToggleSelected so a listener can fetch data. SetContent then
 * keeps the result in mVo and fills whichever panel is active. Config from SetConfig supplies
 * toggle titles, labels and icon names per page type. The rank list shows five entries per page on
 * three recycled page objects. The reward list is a pool of items that grows on demand. GameTick
 * keeps a countdown label in step with the stored deadline.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PrideRo;
public class PlayerBattleRewardView : MonoBehaviour{
	/// <summary>
	/// Never assigned, so it holds the enum's zero value. ResetView restores currentPageType to it.
	/// </summary>
	private readonly PlayerBattleRewardPageType defaultPageType;
    [Header("ToggleGameObject")]
    public ToggleButton[] toggles;
    public GameObject go_toggleHonor;
    public GameObject go_toggleWealth;
    public GameObject go_toggleBetting;
	public GameObject go_toggleWise;
    public ToggleButton toggle_toggleRank;
    public ToggleButton toggle_toggleReward;
    [Header("ContentCompoent")]
    public GameObject go_rank;
    public GameObject go_rankScroll;
    public GameObject go_reward;
    public GameObject go_rewardScroll;
    public PlayerBattleRewardRankCollect rankCollectPrefab;
    public PVPRewardItem rewardItemPrefab;
    public GameObject go_close;

	public PlayerBattleRewardRankItem mRankInfo;

    

    [Header("Label")]
    public UILabel lab_tips;
    public UILabel lab_timeCountDown;
    public UILabel lab_rankCount;

    private UIDraggablePages rankDragPage;
    private UIDraggablePanel rewardDragPage;
	public UIDraggablePanel dragPanpel_rules;
    private UITable rewardUITable;
    private List<PVPRewardItem> list_rewardItem;
    private PlayerBattleRewardRankCollect[] arr_rankCollect;
    private RankeRewardVo mVo;
	private ToggleButton honorBtn;
	private int timeCountDown;
	private int timeStamp;
    private GameObject mGO;
    /// <summary>
    /// Static, so the selected page type is shared by every instance and persists after the popup
    /// closes.
    /// </summary>
    public static PlayerBattleRewardPageType currentPageType;
	private PlayerBattleRewardContentType currentContentType;
	private RankRewardConfig viewConfig;
    private Action OnGameTickAction;
    private readonly PlayerBattleRewardContentType defaultContentType = PlayerBattleRewardContentType.Rank;
    private readonly int defaultRankCollectCount = 3;

    public event Action<PlayerBattleRewardPageType> PageToggleSelected;
    public event Action OnCloseView;
    /// <summary>
    /// Once set, GameTick stops updating the countdown label.
    /// </summary>
    private bool TimeUp { get; set; }
    public void ShowIn(bool show = true)
    {
        // Shows a zeroed countdown until SetContent supplies a new deadline.
        TimeUp = true;
        lab_timeCountDown.text = Utils.FormatDowncount(0, true);
        this.gameObject.SetActive(show);

        // Both panels stay hidden until data arrives.
        ShowRankOrReward(PlayerBattleRewardContentType.None);

        if (show)
        {
            honorBtn.isChecked = true;
        }
        else
        {
            ResetView();
        }
    }

    public void SetContent(RankeRewardVo vo)
    {
        // Null data closes the popup completely.
        if (vo == null)
        {
            go_rank.SetActive(false);
            go_reward.SetActive(false);
            ShowIn(false);
            return;
        }

        mVo = vo;
		// Fills pages 0 to 2, one for each recycled page object.
		for (int i = 0; i < defaultRankCollectCount; i++)
		{
			SetRankContent(i);
		}
        
        if(currentContentType == PlayerBattleRewardContentType.None)
            currentContentType = PlayerBattleRewardContentType.Rank;
        SetCurrentContentType(currentContentType);

		// The first userrank entry is the player's own row. When there is none, mRankInfo gets
		// null and hides itself.
		var item = vo.userrank!=null&&vo.userrank.Length>0 ? vo.userrank[0] : null;
		bool active = false;
		string mIconName = viewConfig.GetSpriteName((int)currentPageType, out active);
		mRankInfo.SetIconName(mIconName,active);
		mRankInfo.SetContent(item);

		// Stores an absolute deadline in whole seconds since startup. For example, 90 seconds
		// remaining at a realtime of 1000.2 gives 90 + 1001 = 1091, and GameTick shows 1091 minus
		// the current rounded-up time.
		timeCountDown = vo.timeCountDown + Mathf.CeilToInt(Time.realtimeSinceStartup);
        TimeUp = timeCountDown <= 0;
        GameTick();
    }

	/// <summary>
	/// The ref parameter makes += change the caller's delegate variable, not a local copy.
	/// </summary>
	public void SetGameTick(ref Action OnGameTick)
	{
		OnGameTick += GameTick;
	}

	public void SetConfig(RankRewardConfig config)
	{
		viewConfig = config;
		if(toggles != null && config != null)
		{
			// Toggles beyond the number of configured titles are hidden. With no titles, the
			// labels fall back to the Honor page.
			int toggleCount = config.leftToggleText == null ? 0 : config.leftToggleText.Length;
			bool use = false;
			for (int i = 0; i < toggles.Length; i++)
			{
				use = i < toggleCount;
				toggles[i].gameObject.SetActive(use);
				toggles[i].titleText = use ? DataStr.getString(config.leftToggleText[i]) : null;
			}
			if(toggleCount == 0)
			{
				UpddateUiLabelWhitPageType(PlayerBattleRewardPageType.Honor);
			}
		}
    
        

	}

    void Awake()
    {
        // Each handler reacts only when its toggle becomes active, so unchecking the previous
        // toggle does not trigger a second request.
        go_toggleHonor.GetComponent<ToggleButton>().onStateChange =delegate(bool active) 
        {
            if(active)
            {
                SetCurrentPageType(PlayerBattleRewardPageType.Honor);
            }    
        };
        go_toggleWealth.GetComponent<ToggleButton>().onStateChange = delegate(bool active)
        {
            if (active)
            {
                SetCurrentPageType(PlayerBattleRewardPageType.Wealth);
            }    
        };
        go_toggleBetting.GetComponent<ToggleButton>().onStateChange = delegate(bool active)
        {
            if (active)
            {
                SetCurrentPageType(PlayerBattleRewardPageType.Betting);
            }
        };

		go_toggleWise.GetComponent<ToggleButton>().onStateChange = delegate(bool active)
		{
			if (active)
			{
				SetCurrentPageType(PlayerBattleRewardPageType.Wise);
			}
		};

        toggle_toggleRank.onStateChange = delegate(bool on)
        {
            if (on)
            {
                SetCurrentContentType(PlayerBattleRewardContentType.Rank);
            }            
        };

        toggle_toggleReward.onStateChange = delegate(bool on)
        {
            if (on)
            {
                SetCurrentContentType(PlayerBattleRewardContentType.Reward);
            }            
        };


        UIEventListener.Get(go_close).onClick = delegate(GameObject go) 
        {
            CloseView();
        };

        // These components must be found before Init, which uses them straight away.
        rankDragPage = go_rankScroll.GetComponentInChildren<UIDraggablePages>();
        rewardDragPage = go_rewardScroll.GetComponent<UIDraggablePanel>();
        rewardUITable = go_rewardScroll.GetComponent<UITable>();
		honorBtn = go_toggleHonor.GetComponent<ToggleButton>();
        Init();
    }

    void OnEnable()
    {
        // Registers for the escape key while the popup is visible. OnDisable removes the
        // registration.
        EscapeResponseManager.RegisterResponse(
            this.gameObject,
            "CloseView", 0);
        
        // Reapplies retained data when the popup is re-enabled, keeping the current rank page.
        RefreshView();
    }

    void OnDisable()
    {
        EscapeResponseManager.UnRegisterResponse(this.gameObject);
    }

    private void Init()
    {
        // Passes the page control the create and fill callbacks defined below, with three page
        // objects to recycle.
        rankDragPage.InitPage(1,Vector2.one * 320F, defaultRankCollectCount, CreateDragPageContentPage, SetDragPageContent, SetDragPageCurrentContent, 8, true);
        CreateRewardDragPageContent(10);
        rankDragPage.SetCurrentPage(0);
        CreateRewardDragPageContent(10);
        mGO = this.gameObject;
     
    }

    private void ResetView()
    {
        // Restores the default page type and content type, and drops the data so RefreshView and
        // SetCurrentContentType do nothing until SetContent runs again.
        currentContentType = defaultContentType;
        currentPageType = defaultPageType;
        go_rank.SetActive(false);
        go_reward.SetActive(false);
        toggle_toggleRank.MarkAsSelect();
		honorBtn.isChecked = false;
        mVo = null;
    }

    private void RefreshView()
    {
        if (mVo == null)
            return;
        SetCurrentContentType(currentContentType,false);
    }

    //设置 当前页类型
    private void SetCurrentPageType(PlayerBattleRewardPageType targetType)
    {
        currentPageType = targetType;
        UpddateUiLabelWhitPageType(targetType);
		// Scrolls the rules text back to its start for the new page.
		dragPanpel_rules.ResetPosition();
        if (PageToggleSelected != null)
        {
            PageToggleSelected(currentPageType);
        }
    }

    //设置排行榜 或奖励显示
    private void SetCurrentContentType(PlayerBattleRewardContentType targetType,bool resetPage = true)
    {
        // Does nothing until data has arrived.
        if (mVo == null)
            return;
        currentContentType = targetType;
        bool isRank = targetType == PlayerBattleRewardContentType.Rank;
        ShowRankOrReward(targetType);
        // Uses five entries per page. For example, 12 entries give ceil(2.4) = 3 pages. A null
        // rankInfo gives 1, and an empty one gives 0, which is clamped to 1.
        int maxPage = mVo != null && mVo.rankInfo != null ? Mathf.CeilToInt(mVo.rankInfo.Length / (float)5) : 1;
        maxPage = maxPage <= 0 ? 1 : maxPage;
        rankDragPage.SetMaxPageNum(maxPage);
        if (isRank)
        {
            // When resetPage is set and the current page is within the maximum, the list returns
            // to page 0. Otherwise it keeps its current page.
            rankDragPage.SetCurrentPage(resetPage && rankDragPage.CurrentPage < rankDragPage.MaxPageNum() ? 0 : rankDragPage.CurrentPage);
        }
        else
        {
            // Scrolls the reward list back to the top before refilling it.
            rewardDragPage.ResetPosition();
            SetRewardContent();
        }
    }

    private void ShowRankOrReward(PlayerBattleRewardContentType targetType)
    {
        go_rank.SetActive(targetType == PlayerBattleRewardContentType.Rank);
        go_reward.SetActive(targetType == PlayerBattleRewardContentType.Reward);
    }
   
	/// <summary>
	/// Page p uses page object p % 3 and entries p*5 to p*5+4. For example, page 4 uses object 1
	/// and entries 20 to 24. Rows past the end of the data, or every row when clean is set, get
	/// null and hide themselves.
	/// </summary>
	private void SetRankContent(int page = 0, bool clean = false)
    {
		if (mVo == null || mVo.rankInfo == null)
            return;      
		int arrIndex = page >= defaultRankCollectCount ? page % defaultRankCollectCount : page;
        int maxViewCount = 5;
		PlayerBattleRewardRankCollect col = arr_rankCollect[arrIndex];
		if (col == null)
			return;
        int beginIndex = page * maxViewCount;
		bool active;
		// The config returns the icon name for the current page type, and active selects the
		// texture icon over the atlas sprite.
		string mIconName = viewConfig.GetSpriteName((int)currentPageType, out active);
		col.SetIconName(mIconName,active);
        for (int i = 0,rankLength = mVo.rankInfo.Length; i < maxViewCount; i++)
        {
			if (beginIndex < rankLength && !clean)
			{
				col.SetSigleContent(i, mVo.rankInfo[beginIndex]);
			}
			else
			{
				col.SetSigleContent(i, null);
			}

			beginIndex ++;
        }
    }

    private void SetRewardContent()
    {
        if (mVo == null) return;
        int rewardCount = mVo.rewardsInfo.Length;
        int itemCount = list_rewardItem.Count;
		// -1 stands for a player without a rank entry.
		int rankId = mVo.userrank==null || mVo.userrank.Length<1 ? -1 : mVo.userrank[0].rank;
		ArenaRewardVO[] arr_RewardInfo = mVo.rewardsInfo;
        // Grows the pool so it always has at least as many items as rewards. Spare items are
        // hidden, not destroyed.
        if (rewardCount > itemCount)
        {
            CreateRewardDragPageContent(rewardCount - itemCount);
        }
        GameObject go;
		bool active;
		ArenaRewardVO item;
        for (int i = 0, length = list_rewardItem.Count; i < length; i++)
        {
            active = i < rewardCount;
            go = list_rewardItem[i].gameObject;
            go.SetActive(active);
            if (active)
            {
				item = arr_RewardInfo[i];
				// Marks the reward bracket that contains the player's rank. For example, rank 7
				// matches a bracket with lowRank 4 and highRank 10. The flag is written onto the
				// shared reward data objects.
				item.bRankHere = rankId >= item.lowRank && rankId <= item.highRank;
                list_rewardItem[i].data = item;
                list_rewardItem[i].ShowHelp(false);
            }
            else
            {
                list_rewardItem[i].data = null;
            }
        }
        // Re-lays out the table after items are shown or hidden, so the hidden ones leave no gaps.
        rewardUITable.Reposition();

        
    }

    private int GetRankViewMaxPage(float count)
    {
        // Uses five entries per page: 11 entries give 3 pages.
        return Mathf.CeilToInt(count / 5f);
    }

    public void GameTick()
    {
        if (mGO.activeSelf && !TimeUp)
        {
            // Remaining seconds are the stored deadline minus the rounded-up current time.
            // Reaching zero stops further updates.
            int countDown = timeCountDown - Mathf.CeilToInt(Time.realtimeSinceStartup);
            lab_timeCountDown.text = Utils.FormatDowncount(countDown, true);
            if (countDown <= 0)
                TimeUp = true;
        }
        
    }

	private void UpddateUiLabelWhitPageType(PlayerBattleRewardPageType targetType)
	{
		string tipStr = string.Empty;
		string pointStr = string.Empty;
		// The page type's numeric value indexes the config's text arrays, so each array needs an
		// entry for every page type used. Without a config, both labels are cleared to null.
		int index = (int)targetType;
		tipStr = viewConfig != null ? DataStr.getString(viewConfig.descriptionText[index]) : null;
		pointStr = viewConfig != null ? DataStr.getString(viewConfig.rankPointText[index]) : null;

		lab_tips.text = tipStr;
		lab_rankCount.text = pointStr;

	}

    private void CloseView()
    {
        // Hides and resets the popup before notifying listeners.
        ShowIn(false);
        if (OnCloseView != null)
            OnCloseView();
	}


    #region 排行榜 容器滑动 操控函数

    /// <summary>
    /// Builds a rank page object with its five rows and stores it in slot pageIndex % 3.
    /// SetRankContent fills it through that slot.
    /// </summary>
    private bool CreateDragPageContentPage(int pageIndex, ref GameObject go)
    {
        PlayerBattleRewardRankCollect newGo = Instantiate(rankCollectPrefab) as PlayerBattleRewardRankCollect;
        go = newGo.gameObject;
        newGo.InitRankCollect();
        if (arr_rankCollect == null)
            arr_rankCollect = new PlayerBattleRewardRankCollect[defaultRankCollectCount];
        arr_rankCollect[pageIndex % defaultRankCollectCount] = newGo;
        return true;
    }

    private void SetDragPageContent(int pageIndex, ref GameObject go, bool isCurPage)
    {
        // Both fill callbacks refill the rows for the given page from mVo.
        SetRankContent(pageIndex);
    }

    private void SetDragPageCurrentContent(int pageIndex, GameObject go)
    {
		SetRankContent(pageIndex);
    }

    #endregion

    #region 奖励 列表 容器滑动操控函数
    /// <summary>
    /// Adds count reward items under the scroll object to the pool, then re-lays out the table.
    /// </summary>
    private void CreateRewardDragPageContent(int count = 10)
    {
        if (list_rewardItem == null)
            list_rewardItem = new List<PVPRewardItem>();
        for (int i = 0; i < count; i++)
        {
            PVPRewardItem item = NGUITools.AddChild(go_rewardScroll, rewardItemPrefab.gameObject).GetComponent<PVPRewardItem>();
            list_rewardItem.Add(item);
        }
        rewardUITable.Reposition();
    }
    #endregion


}
