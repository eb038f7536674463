/*
 * Shows the guild war leaderboard page, where a popup picks the current or the last season. Each
 * GuildWarLeaderboardVO passed to SetContent clears the old rows and intro right away. A delayed
 * callback then fills the introduction, the reward and league labels and the rank rows. When the
 * current season is in preseason, the rank list stays empty and the intro panel and the player's
 * own guild row show instead. Changing the season asks GuildProxy for a new leaderboard, and every
 * row made here points its scrollViewManager at this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildLeaderboardWarPageView : MonoBehaviour
{
	public UIPopupList guildRankTypeList;
	public UIGrid table;
	public UIDraggablePanel dragPanel;
	public UILabel rankTypeLabel;
	public GuildLeaderboardWarPageViewItem itemPrefab;
	public GuildSeemoreItem seemoreItemPrefab;
	private GuildSeemoreItem seemoreItem;
	private GuildProxy gp;
	public GuildWarLeaderboardVO lookupVO;
	public GuildDetailInfo guildProfile;
	public ArrowButton arrowBtn;
	public GameObject BG;
	public UILabel lblTime;
	public GameObject btnReward;
	public UILabel lblReward;
	public GameObject introRoot;
	public UILabel lblIntroTitle;
	public UILabel lblIntroDesc;
	public UILabel lblProgress;

	public UILabel lblNoSeason;

	public List<GuildLeaderboardWarPageViewItem> mList = new List<GuildLeaderboardWarPageViewItem>();
	/// <summary>
	/// Rank type sent with lookups and read by the show methods: 1 is the current season and 2 the
	/// last season, the same values stored in seasonTypeDict.
	/// </summary>
	private int mRankType = 1;

	public GameObject go_myGuild;
	private GuildLeaderboardWarPageViewItem myGuild;
	public static int LOOKUP_COUNT = 50;

	/// <summary>
	/// Maps each localized season label shown in the popup back to its rank type.
	/// </summary>
	private Dictionary<string, int> seasonTypeDict = new Dictionary<string, int>();

	private void Awake()
	{
		// One row is made here for the player's own guild and reused by every SetContent; setting
		// scrollViewManager sends its clicks to this object.
		myGuild = Instantiate(itemPrefab) as GuildLeaderboardWarPageViewItem;
		if (myGuild != null)
		{
			myGuild.transform.parent = go_myGuild.transform;
			myGuild.transform.localPosition = Vector3.zero;
			myGuild.transform.localScale = Vector3.one;
			myGuild.scrollViewManager = gameObject;
		}

		lblNoSeason.gameObject.SetActive(false);
	}

	private void Start()
	{
		gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;


	    mRankType = 1;

		UIEventListener.Get(BG).onClick = OnLBBGClicked;
		UIEventListener.Get(guildRankTypeList.gameObject).onClick = OnPopupListClicked;
		UIEventListener.Get(btnReward).onClick = OnRewardClicked;

		// Clearing first keeps Add from throwing on keys already present; the two localized labels
		// must also differ, or the second Add throws.
		seasonTypeDict.Clear();
		seasonTypeDict.Add(DataStr.getString("guild.gvgRank.filter.currentSeason"), 1);
		seasonTypeDict.Add(DataStr.getString("guild.gvgRank.filter.lastSeason"), 2);

		foreach (var kv in seasonTypeDict) {
			guildRankTypeList.items.Add(kv.Key);
		}
	}

	public void OnLBBGClicked(GameObject go)
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		// A background click calls OnSelect(false) on the popup list, but only while this page is
		// active in the hierarchy.
		guildRankTypeList.OnSelect(false);
	}

	public void OnPopupListClicked(GameObject go)
	{
		if (arrowBtn != null)
		{
			arrowBtn.Click(go);
		}
	}

	public void OnRewardClicked(GameObject go)
	{
		gp.GetGuildWarReward();
	}

	private void OnSelectionChange(string item)
	{
		// A lookup is sent only for a known label whose type differs from the current one, so
		// picking the shown season again sends nothing. Example: with mRankType 1, picking the
		// last-season label sets 2 and requests LOOKUP_COUNT (50) entries of type 2.
		if (seasonTypeDict.ContainsKey(item) && mRankType != seasonTypeDict[item]) {
            mRankType = seasonTypeDict[item];
            gp.lookupGuildWarLeaderboard(string.Empty, "0", LOOKUP_COUNT, mRankType);
        }
	}

	public void LBItemClick(GuildItem vo)
	{
		if (vo != null)
		{
			guildProfile.SetContent(vo);
		}
	}

	public void ResetSelection() {
	    // Does nothing until Start has filled the popup items.
	    if (guildRankTypeList.items.Count != 0) {
            guildRankTypeList.selection = guildRankTypeList.items[0];
	    }
	}

	private void ClearAll()
	{
		introRoot.gameObject.SetActive(false);
		go_myGuild.gameObject.SetActive(false);

		ClearRank();
	}

	private void ClearRank()
	{
		dragPanel.ResetPosition();
		// Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
		// during this loop and every old row is visited.
		for (int i = 0; i < table.transform.childCount; i++)
		{
			Transform child = table.transform.GetChild(i);
			if (child != null)
			{
				Destroy(child.gameObject);
			}
		}
	}

	public void SetContent(GuildWarLeaderboardVO vo)
	{
		// An incomplete VO is ignored and the current page stays as it is.
		if (vo == null || vo.guildInfo == null)
		{
			return;
		}


		lookupVO = vo;

	    // Clearing happens at once, while the new content is built in the callback given to
	    // FPSDisplay.SetTimeout with 50.
	    ClearAll();

		FPSDisplay.SetTimeout(50, delegate {

		    _showIntroduction(vo);
		    _showRewards(vo);
            _showRankList(vo);
		});
	}

    // true - if and only if in preseason and has ad
	private bool hasAd(GuildWarLeaderboardVO vo) {
	    // Only the current-season view (type 1) can get the preseason layout; viewing last season
	    // during preseason shows the normal list.
	    return mRankType == 1 && vo.gvgSeasonStatus.gvgSeasonType == NewGvGProxy.GVG_SEASON_TYPE.PRE;
	}

    private void _showRankList(GuildWarLeaderboardVO vo) {
        bool ad = hasAd(vo);
	    // Example: last season with a null guilds array shows the no-season label, while
	    // current-season preseason hides it whatever guilds holds.
	    lblNoSeason.gameObject.SetActive(!ad && (vo.guilds == null || vo.guilds.Length == 0));
        if (ad)
		{
			return;
		}
		// A null array counts as empty, and null entries get no row.
		GuildWarLeaderboardItem[] guilds = vo.guilds ?? new GuildWarLeaderboardItem[0];
		foreach (GuildWarLeaderboardItem guild in guilds)
		{
			if (guild != null)
			{
				GuildLeaderboardWarPageViewItem guildLeaderboardWarPageViewItem = Instantiate(itemPrefab) as GuildLeaderboardWarPageViewItem;
				if (guildLeaderboardWarPageViewItem != null)
				{
					guildLeaderboardWarPageViewItem.transform.parent = table.transform;
					guildLeaderboardWarPageViewItem.transform.localPosition = Vector3.zero;
					guildLeaderboardWarPageViewItem.transform.localScale = Vector3.one;

					guildLeaderboardWarPageViewItem.SetContent(guild);
					guildLeaderboardWarPageViewItem.scrollViewManager = gameObject;
				}
			}
		}

		table.Reposition();
		dragPanel.ResetPosition();
	}

    private void _showIntroduction(GuildWarLeaderboardVO vo) {
        bool ad = hasAd(vo);
        // The intro panel and own-guild row show only in the preseason layout; otherwise they stay
        // hidden as ClearAll left them.
        introRoot.SetActive(ad);
        go_myGuild.SetActive(ad);

        if (ad)
        {
            myGuild.SetContent(vo.guildInfo);
            // HideRank must come after SetContent, which turns the rank sprite back on.
            myGuild.HideRank();

            // Without GVG access only the unqualified description stays visible; title and
            // progress are hidden.
            if (vo.gvgSeasonStatus.accessGVG)
            {
                lblIntroTitle.text = DataStr.getString("guild.leaguePreseason.title.preseason");
                lblIntroDesc.text = DataStr.getString("guild.leaguePreseason.text.preseason");
                lblProgress.text = DataStr.getString("guild.leaguePreseason.text.preseasonProgress", vo.match, vo.matchMax);
                lblIntroTitle.gameObject.SetActive(true);
                lblProgress.gameObject.SetActive(true);
            }
            else
            {
                lblIntroDesc.text = DataStr.getString("guild.leaguePreseason.text.unqualified");
                lblIntroTitle.gameObject.SetActive(false);
                lblProgress.gameObject.SetActive(false);
            }
        }
    }

    private void _showRewards(GuildWarLeaderboardVO vo) {
        // Reward button and remaining time are hidden for last season or once the season is OVER;
        // the current season in PRE keeps them.
        bool last = mRankType == 2 || vo.gvgSeasonStatus.gvgSeasonType == NewGvGProxy.GVG_SEASON_TYPE.OVER;
        btnReward.gameObject.SetActive(!last);
        lblReward.text = DataStr.getString("guild.gvgRank.btn.reward");

        //收益时间显示
        lblTime.gameObject.SetActive(!last);
        // remainTime is divided by 86400 (24*3600) and 1 is added, so with integer values 90000
        // gives 1 + 1 = 2 and anything under 86400 gives 1.
        lblTime.text = DataStr.getString("guild.leaguepreseason.text.timeRemaining", vo.remainTime / (24 * 3600) + 1);

        //联盟等级显示
        string leagueName = DataStr.getString("guild.leaguepreseason.leaguename" + vo.league);
        // The name key ends with the league number, so league 3 reads
        // "guild.leaguepreseason.leaguename3", and both the number and the name go into the
        // MyLeague text.
        rankTypeLabel.text = DataStr.getString("guild.leaguePreseason.MyLeague", vo.league, leagueName);
        // League 0 replaces that text with the preseason message.
        if (vo.league == 0)
        {
            rankTypeLabel.text = DataStr.getString("guild.leaguePreseason.bePreseason");
        }
    }
}
