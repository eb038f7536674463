/*
 * Shows the guild leaderboard by might as a paged list, with a popup to switch between total,
 * weekly and daily rankings. Start fills the popup with the three localized labels and wires the
 * background and popup clicks. Picking a label requests page 0 of that ranking when the type
 * changes, and the list is cleared in every case. SetContent adds each returned page, rebuilding
 * on the first, and keeps a see-more row that requests the next page of the last picked ranking.
 * GuildLeaderboardPageView resets rankType and the popup each time it is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

public class GuildLeaderboardMightPageView : MonoBehaviour
{
  #region Fields
  public static int LOOKUP_COUNT = 16;
  
  /// <summary>
  /// Holds the ranking currently shown; OnSelectionChange compares against it, so picking the same
  /// type again sends no request.
  /// </summary>
  public int rankType = (int)GuildProxy.GuildRankType.TOTAL_RANKS;

  public UILabel guildNameLabel;
  public UILabel guildRankLabel;
  public UIPopupList guildRankTypeList;
  public UIGrid table;

  public UIDraggablePanel dragPanel;
  public UILabel rankTypeLabel;
  
  public GuildScrollViewItem itemPrefab;

  public GuildSeemoreItem seemoreItemPrefab;
  public GuildSeemoreItem seemoreItem;
	
  private GuildProxy gp;
  public GuildLookupVO lookupVO;
  /// <summary>
  /// Holds the label last picked in the popup. OnClickSeemore matches against it, so while it is
  /// null or unmatched no next page is requested.
  /// </summary>
  private string m_curSelectedItem;
  public GuildMainView parentView;

  public GuildDetailInfo guildProfile;  
  public ArrowButton arrowBtn;
  public GameObject BG;
  public List<GuildScrollViewItem> mList = new List<GuildScrollViewItem>();
    
  #endregion

  #region behavior overrides

  // Use this for initialization
  void Start()
  {
    gp = ApplicationFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
    
    // Start forces the total ranking, whatever value was set on the field.
    rankType = (int)GuildProxy.GuildRankType.TOTAL_RANKS;
    if (guildRankTypeList != null)
    {
      guildRankTypeList.items.Add(DataStr.getString("guild.leaderboard.total"));
      guildRankTypeList.items.Add(DataStr.getString("guild.leaderboard.weekly"));
      guildRankTypeList.items.Add(DataStr.getString("guild.leaderboard.daily"));
    }
    
    UIEventListener.Get(BG).onClick = OnLBBGClicked;
    UIEventListener.Get(guildRankTypeList.gameObject).onClick = OnPopupListClicked;
	}

  // Update is called once per frame
  void Update()
  {
    
  }

  #endregion

  public void OnLBBGClicked(GameObject go)
  {
    if (!gameObject.activeInHierarchy)
      return;
      
    // Closes the popup when the background is clicked, but only while this page is active.
    guildRankTypeList.OnSelect(false);
  }

  public void OnPopupListClicked(GameObject go)
  {
    if (arrowBtn != null)
    {
      arrowBtn.Click(go);
    }
  }
  
  #region public methods
  
  private void OnSelectionChange(string item)
  {
    m_curSelectedItem = item;
    // Matching is by localized label text, so these strings must equal the ones added to the popup
    // in Start.
    if (item == DataStr.getString("guild.leaderboard.total"))
    {
      if (rankType != (int)GuildProxy.GuildRankType.TOTAL_RANKS)
      {
        gp.getGuildLeaderboard(string.Empty, "0", LOOKUP_COUNT, (int)GuildProxy.GuildRankType.TOTAL_RANKS);
        rankType = (int)GuildProxy.GuildRankType.TOTAL_RANKS;
      }
    }
    else if (item == DataStr.getString("guild.leaderboard.weekly"))
    {
      if (rankType != (int)GuildProxy.GuildRankType.WEEKLY_RANKS)
      {
        gp.getGuildLeaderboard(string.Empty, "0", LOOKUP_COUNT, (int)GuildProxy.GuildRankType.WEEKLY_RANKS);
        rankType = (int)GuildProxy.GuildRankType.WEEKLY_RANKS;
      }
    }
    else if (item == DataStr.getString("guild.leaderboard.daily"))
    {
      if (rankType != (int)GuildProxy.GuildRankType.DAILY_RANKS)
      {
        gp.getGuildLeaderboard(string.Empty, "0", LOOKUP_COUNT, (int)GuildProxy.GuildRankType.DAILY_RANKS);
        rankType = (int)GuildProxy.GuildRankType.DAILY_RANKS;
      }
    }

    // The list is cleared even when the same ranking is picked again, and in that case no new page
    // is requested.
    ClearList();
  }
  
  private void SetTopbarMightLabelByType(int type)
  {
    string str = string.Empty;
    if (type == (int)GuildProxy.GuildRankType.TOTAL_RANKS)
    {
      str = "guild.leaderboard.total";
    }
    else if (type == (int)GuildProxy.GuildRankType.WEEKLY_RANKS)
    {
      str = "guild.leaderboard.weekly";
    }
    else
    {
      // Any type other than total and weekly is labelled daily.
      str = "guild.leaderboard.daily";
    }
    Utils.SetLabel(rankTypeLabel, DataStr.getString(str));
  }
  
  // Clear list, reset panel position to start
  public void ClearList()
  {
    dragPanel.ResetPosition();
    table.Reposition();
		
    foreach (GuildScrollViewItem item in mList)
    {
      DestroyImmediate(item.gameObject);
    }
    mList.Clear();
    ClearSeemoreItem();
  }

  public void ResetDraggablePanelPosition()
  {
    if (dragPanel.gameObject.activeInHierarchy)
    {
      dragPanel.ResetPosition();
      dragPanel.ClipX = 0;
    }
  }
  
  //  Called by callback 
  public void InstantiateSeemoreItem(bool more) 
  {
    if (seemoreItem != null && seemoreItem.gameObject != null) 
    {
      ClearSeemoreItem();
    }   
    seemoreItem = Instantiate(seemoreItemPrefab) as GuildSeemoreItem;
    seemoreItem.gameObject.transform.parent = table.transform;
    seemoreItem.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
    seemoreItem.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    seemoreItem.SetContent(more);
    UIEventListener.Get(seemoreItem.gameObject).onClick = OnClickSeemore;
  }
  
  public void ClearSeemoreItem() 
  {
    if (seemoreItem != null && seemoreItem.gameObject != null) 
    {
      DestroyImmediate(seemoreItem.gameObject);
    }
  }
  
  public void OnClickSeemore(GameObject go)
  {
    if (m_curSelectedItem == DataStr.getString("guild.leaderboard.total"))
    {
      gp.getGuildLeaderboard(string.Empty, lookupVO.nextPage.ToString(), LOOKUP_COUNT, (int)GuildProxy.GuildRankType.TOTAL_RANKS);
      rankType = (int)GuildProxy.GuildRankType.TOTAL_RANKS;
    }
    else if (m_curSelectedItem == DataStr.getString("guild.leaderboard.weekly"))
    {
      gp.getGuildLeaderboard(string.Empty, lookupVO.nextPage.ToString(), LOOKUP_COUNT, (int)GuildProxy.GuildRankType.WEEKLY_RANKS);
      rankType = (int)GuildProxy.GuildRankType.WEEKLY_RANKS;
    }
    else if (m_curSelectedItem == DataStr.getString("guild.leaderboard.daily"))
    {
      gp.getGuildLeaderboard(string.Empty, lookupVO.nextPage.ToString(), LOOKUP_COUNT, (int)GuildProxy.GuildRankType.DAILY_RANKS);
      rankType = (int)GuildProxy.GuildRankType.DAILY_RANKS;
    }
  }

  public void SetContent(GuildLookupVO vo)
  {
    guildRankLabel.text = string.Empty;
    if (vo == null || vo.guildInfo == null) { return; }
    lookupVO = vo;
    // A nextPage of 1 marks the first page, which replaces the list; other pages are appended.
    if (vo.nextPage == 1) { ClearList(); }
    
    guildNameLabel.text = vo.guildInfo.name;
    guildRankLabel.text = vo.myGuildRank <= 0 ? "-" : vo.myGuildRank.ToString();
    // The top bar names the ranking held in rankType, which OnSelectionChange or OnClickSeemore
    // set when they sent the request.
    SetTopbarMightLabelByType(rankType);

    foreach (GuildItem item in vo.guilds)
    {
      if (item != null)
      {
        GuildScrollViewItem scrollItem = Instantiate(itemPrefab) as GuildScrollViewItem;
        if (scrollItem != null)
        {
          scrollItem.transform.parent = table.transform;
          scrollItem.transform.localPosition = new Vector3(0f, 0f, 0f);
          scrollItem.transform.localScale = new Vector3(1f, 1f, 1f);
          scrollItem.SetContent(item);
          scrollItem.scrollViewManager = gameObject;
          mList.Add(scrollItem);
        }
      }
    }
		
		// A short page, or reaching 800 rows (16 × 50), removes the see-more row; otherwise it is
		// recreated at the end. Example: 16 rows returned with 48 listed keeps the row.
		if( vo.guilds.Length < LOOKUP_COUNT || mList.Count >= LOOKUP_COUNT * 50 )
		{
			ClearSeemoreItem();	
			table.Reposition();
		}
		else
		{
			InstantiateSeemoreItem(true);
		}

    table.Reposition();
  }
  
  public void LBItemClick(GuildItem vo)
  {
    if (vo != null)
    {
      guildProfile.SetContent(vo); 
    }
  }
  #endregion
}
