/*
 * Shows the guild war leaderboard as a paged list. SetContent receives each page: the first page
 * (nextPage 1) rebuilds the list, and later pages are appended under the same grid. A see-more row
 * is kept at the end while more pages may exist, and clicking it requests lookupVO.nextPage.
 * LBItemClick shows the clicked guild in guildProfile.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildLeaderboardGvGPageView : MonoBehaviour
{
  #region Fields

  public static int LOOKUP_COUNT = 16;
    
  public GuildDetailInfo guildProfile; 
  public UILabel guildRankLabel;
  public UIGrid table;
  public UIDraggablePanel dragPanel;
    
  public GuildScrollViewItem itemPrefab;

  public GuildSeemoreItem seemoreItemPrefab;
  private GuildSeemoreItem seemoreItem;
	
  public List<GuildScrollViewItem> mList = new List<GuildScrollViewItem>();
  private GuildLookupVO lookupVO;
    
  #endregion
  
  #region public methods
  
  // Clear list, reset panel position to start
  public void ClearList() {
    dragPanel.ResetPosition();
    table.Reposition();
		
    foreach (GuildScrollViewItem item in mList) {
      DestroyImmediate(item.gameObject);
    }
    mList.Clear();
    ClearSeemoreItem();
  }

  public void ResetDraggablePanelPosition()
  {
    if( dragPanel.gameObject.activeInHierarchy )
    {
      dragPanel.ResetPosition();
      // ClipX is reset together with the position, and only while the panel is active in the
      // hierarchy.
      dragPanel.ClipX = 0;
    }
  }
  
  //  Called by callback 
  public void InstantiateSeemoreItem( bool more ) 
  {
    // Any previous see-more row is destroyed, so only one ever sits at the end of the grid.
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
    GuildProxy gp = ApplicationFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
		gp.lookupGuildWarLeaderboard( string.Empty, lookupVO.nextPage.ToString(), LOOKUP_COUNT,5);
  }

  public void SetContent(GuildLookupVO vo)
  {
    guildRankLabel.text = string.Empty;
    if (vo == null || vo.guildInfo == null) { return; }
    lookupVO = vo;
    // A nextPage of 1 marks the first page, which replaces the list; other pages are appended.
    if (vo.nextPage == 1) { ClearList(); }
    // A rank of 0 or below is shown as "-".
    guildRankLabel.text = vo.myGuildRank <= 0 ? "-" : vo.myGuildRank.ToString();

    foreach (GuildItem item in vo.guilds) 
    {
      if (item != null) 
      {
        GuildScrollViewItem scrollItem = Instantiate(itemPrefab) as GuildScrollViewItem;
        if ( scrollItem != null)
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
		
		// The see-more row is dropped when a page comes back short or the list holds 800 rows (16
		// × 50); otherwise it is recreated at the end. Example: a full page of 16 with 32 rows
		// listed shows it again.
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
  
  public void LBItemClick( GuildItem vo )
  {
    if (vo != null)
    {
      guildProfile.SetContent(vo); 
    }
  }
  
  #endregion
}
