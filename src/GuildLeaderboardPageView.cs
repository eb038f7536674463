/*
 * Switches the guild leaderboard between the might page and the war page through two toggle
 * buttons; each toggle activates its own page and deactivates the other. Enabling selects the war
 * tab and resets the might popup to the total ranking. Disabling clears both lists and closes the
 * popup.
 */
using System;
using UnityEngine;

public class GuildLeaderboardPageView : MonoBehaviour
{
  public GuildLeaderboardMightPageView mightPage;
  public GuildLeaderboardGvGPageView warPage;
  public ToggleButton togMight;
  public ToggleButton togWar;
  
  void Awake()
  {
    togMight.onStateChange = OnTabMightSelect;
    togWar.onStateChange = OnTabWarSelect;
  }

  public void OnTabMightSelect(bool selected)
  {
    // The might leaderboard is fetched only while its list is empty; later selections reuse the
    // rows already built.
    if (selected && mightPage.mList.Count <= 0)
    {
      GuildProxy gp = ApplicationFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
      gp.getGuildLeaderboard(string.Empty, "0", GuildLeaderboardMightPageView.LOOKUP_COUNT, (int)GuildProxy.GuildRankType.TOTAL_RANKS);
    }
    mightPage.gameObject.SetActive(selected);
    warPage.gameObject.SetActive(!selected); 
  }
  
  public void OnTabWarSelect(bool selected)
  {
    mightPage.gameObject.SetActive(!selected);
    warPage.gameObject.SetActive(selected); 
  }

  void OnEnable()
  {
    togWar.isChecked = true;
    // The count check skips the reset until the might page's Start has filled the popup; item 0 is
    // its total label, which is why rankType is set to total.
    if (mightPage.guildRankTypeList != null && mightPage.guildRankTypeList.items.Count > 0)
    {
      mightPage.guildRankTypeList.selection = mightPage.guildRankTypeList.items[0];
      mightPage.rankType = (int)GuildProxy.GuildRankType.TOTAL_RANKS;
    }
  }
  
  void OnDisable()
  {
    if (warPage.mList.Count > 0)
    {
      warPage.ClearList();
    }
    if (mightPage.mList.Count > 0)
    {
      mightPage.ClearList();
    }
    
    mightPage.guildRankTypeList.OnSelect(false);    
  }
}
