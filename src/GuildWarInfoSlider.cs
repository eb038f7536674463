/*
 * Drives a draggable pager of guild war info pages, of which the enum defines only the
 * leaderboard, and creates each page view from PagesPrefab on demand. Leaderboard data pushed in
 * through SetPageContent is cached along with the time it arrived. When the pager asks for page
 * content, the cache is reused unless the page is current and the cache is 60 seconds old or more;
 * in that case a fresh leaderboard is requested from GeneralLeaderboardProxy. Release destroys the
 * created page objects.
 */
using UnityEngine;

public class GuildWarInfoSlider : MonoBehaviour 
{
    public enum EGuildWarSliderPage
    {
        EGWSP_Leaderboard = 0,
        EGWSP_Max
    }

	public UIDraggablePages DraggablePages;

    public GameObject[] PagesPrefab;
    public float PagesPadding;

    /// <summary>
    /// Pages, BackupData and LastUpdateTimeForBackupData are indexed by EGuildWarSliderPage and
    /// sized to EGWSP_Max.
    /// </summary>
    private GameObject[] Pages;
	private object[] BackupData;
    private float[] LastUpdateTimeForBackupData;

	void Start ()
	{
		// Allocated only if still null, so the arrays are created once per component.
		if (BackupData == null) {
			BackupData = new object[(int)EGuildWarSliderPage.EGWSP_Max];
            LastUpdateTimeForBackupData = new float[(int)EGuildWarSliderPage.EGWSP_Max];
		}
		
		// Each page is 480 wide and 200 plus PagesPadding tall.
		Vector3 pageSize = new Vector3 (480, 200, 1);
        pageSize.y += PagesPadding;
		DraggablePages.InitPage(3, pageSize, 2, CreatePageView, SetPageContentCallback, PageSwitched, 8, true);
		DraggablePages.SetCurrentPage((int)EGuildWarSliderPage.EGWSP_Leaderboard);
	}

    public void Release()
    {
        if (Pages != null)
        {
            for (int i = 0; i < Pages.Length; ++i)
            {
                if ((Pages[i] != null) && (Pages[i].gameObject != null))
                {
                    GameObject.Destroy(Pages[i].gameObject);
                    Pages[i] = null;
                }
            }
        }
        Pages = null;
    }

	bool CreatePageView (int pageIdx, ref GameObject pageViewObj )
	{
		// Instantiates only when the pager passes no object and returns true to report a new view;
		// an existing object is left as is and false is returned.
		if(pageViewObj == null)
		{
			var go = GameObject.Instantiate(PagesPrefab[pageIdx]) as GameObject;
			pageViewObj = go;

			if( Pages == null ) {
				Pages = new GameObject[ (int)EGuildWarSliderPage.EGWSP_Max ];
			}
			// Recorded so Release can destroy it and SetPageContent can find its
			// GuildWarLeaderboard.
			Pages[pageIdx] = go;

			return true;
		}
		return false;
	}

	public void SetPageContent( int pageIdx, object data)
	{
		if(data == null)
		{
			return;
		}

		switch(pageIdx)
		{
            case (int)EGuildWarSliderPage.EGWSP_Leaderboard:
			{
                LeaderboardUserVO LeaderboardUserData = (LeaderboardUserVO) data;
                if (LeaderboardUserData == null)
					return;
				
				// Caching the data with its Time.fixedTime lets SetPageContentCallback refill the
				// page without a new request.
				BackupData[pageIdx] = LeaderboardUserData;
                LastUpdateTimeForBackupData[pageIdx] = Time.fixedTime;

                GuildWarLeaderboard leaderBoard = Pages[pageIdx].GetComponent<GuildWarLeaderboard>();
                if (leaderBoard != null)
                {
                    leaderBoard.SetList(LeaderboardUserData);
				}
			}
			break;
		}
	}

	private void SetPageContentCallback(int pageIdx, ref GameObject pageViewObj, bool isCrtPage)
	{
		switch(pageIdx)
		{
            case (int)EGuildWarSliderPage.EGWSP_Leaderboard:
			{
                if (BackupData[pageIdx] != null && (LeaderboardUserVO) BackupData[pageIdx] != null)
				{
                    // Non-current pages always reuse the cache; the current page reuses it only
                    // while it is under 60 seconds old, e.g. data cached at 100s and shown at 150s
                    // is reused, but shown at 170s it is requested again.
                    if (!isCrtPage || Time.fixedTime - LastUpdateTimeForBackupData[pageIdx] < 60f)   
					{
                        LeaderboardUserVO LeaderboardUserData = (LeaderboardUserVO) BackupData[pageIdx];
                        GuildWarLeaderboard leaderBoard = pageViewObj.GetComponent<GuildWarLeaderboard>();
						if( leaderBoard != null )
						{
                             leaderBoard.SetList(LeaderboardUserData);
						}
						return;
					}
				}

                GeneralLeaderboardProxy mindb = ApplicationFacade.Instance.RetrieveProxy("GeneralLeaderboardProxy") as GeneralLeaderboardProxy;
                mindb.GetLeaderboard(4);
			}
			break;
		}
	}

	void PageSwitched(int pageIdx, GameObject pageViewObj)
	{
		
	}
}
