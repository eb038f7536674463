/*
 * Builds and maintains the guild gift page: the gift-level progress bar, the reset-time rule text
 * and a grid of GuildGiftItem rows. SetContent replaces the whole list from a GuildGiftsVO and
 * stores it in giftsVo, which SetSliderValue then reads. ShowGifts either opens chestGiftView for
 * a found chest or offers to reload the list. CollectChestCallback closes that view and refreshes
 * the row that GuildGiftItem.OnCollect parked in collectedItem.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PrideRo;

public class GuildGiftPageView : MonoBehaviour 
{
  public const int LOOKUP_COUNT = 20;
  public UISlider giftLevelSlider;

  public UILabel giftLevel;
  public UILabel nextRequiredLabel;
  
  public UIDraggablePanel giftPanel;
  public UIGrid giftGrid;
  public UIImageButton collectAllGO;
  public GuildGiftItem itemPrefab;
  public List<GuildGiftItem> giftList = new List<GuildGiftItem>();
  public GuildGiftsVO giftsVo;
  
	public UILabel resetTimeLabel;
	
  public GuildSeemoreItem seemoreItemPrefab;
  public GuildSeemoreItem seemoreItem;
  public GuildGiftItem collectedItem;
  
	public GuildProxy gp;
	public GuildChestGiftView chestGiftView;
	public GuildGiftCheckContent giftCheckContent;
  
	private GDSProxy gdsProxy;  
  
  void Start()
  {
		gp = ApplicationFacade.Instance.RetrieveProxy( GuildProxy.NAME ) as GuildProxy;
	  gdsProxy = ApplicationFacade.Instance.RetrieveProxy( GDSProxy.NAME ) as GDSProxy;
	}
  
  void Update()
  {
    
  }
  
  void OnDisable(){
  }
    	
  //function to turn off the guildgiftview
  public void SetInvisible()
  {
  	// The list is cleared only when the chest view was active in the hierarchy; otherwise nothing
  	// changes.
  	if( chestGiftView.gameObject.activeInHierarchy)
  	{
  		chestGiftView.gameObject.SetActive(false);
  		ClearList();
  	}
  	
  }
  
  //clear the guild information
  public void ClearList()
  {
    giftPanel.ResetPosition();
    giftGrid.Reposition();  
    
    foreach (GuildGiftItem item in giftList)
    {
      // DestroyImmediate removes the rows at once, so rows built right afterwards in SetContent
      // never share the grid with the old ones.
      DestroyImmediate(item.gameObject);
    }
    giftList.Clear();
  }
    
  //function to set the slider position
  public void SetSliderValue()
  {
  	  // A next-level requirement of 0 is taken as the top level: the bar is full, the max-level
  	  // text is shown, and no division by zero happens. Otherwise, for example, 300 of 1200 points
  	  // gives a value of 0.25 and the text "300/1200".
  	  if(giftsVo.guildInfo.nextGiftLevelPoints == 0)
  	  {
  	  	giftLevelSlider.sliderValue = 1; 
  	  	nextRequiredLabel.text = DataStr.getString("castle.upgrade.maxLevel");
  	  }
  	  else
  	  {
	  	  giftLevelSlider.sliderValue = (float)giftsVo.guildInfo.curGiftPoints / (float) giftsVo.guildInfo.nextGiftLevelPoints; 
	      nextRequiredLabel.text = giftsVo.guildInfo.curGiftPoints.ToString() + "/" + giftsVo.guildInfo.nextGiftLevelPoints.ToString();
      }
  }
  
	//set the reset time
  public string[] SetResetTime(int seconds)
  {
  	  // Splits the seconds into whole days and hours, dropping minutes and seconds, then adds one
  	  // hour and carries into days when that reaches 24. Example: 90000 s is 1 day 1 hour and
  	  // returns {"1","2"}; 82800 s is 23 hours and returns {"1","0"}.
  	  TimeSpan resetTimeSpan = new TimeSpan(0,0,seconds);
      int days = resetTimeSpan.Days;
      int hours = resetTimeSpan.Hours;
      if(hours == 23)
      {
      	hours = 0;
      	days ++;
      }
      else
      {
      	hours ++;
      }
      
      string[] res = new string[]{days.ToString(),hours.ToString()}; 
      
      return res;
  }
  
  
    //function to get the guildgiftsVO and set the content of the guild gift page
    public void SetContent(GuildGiftsVO vo)
    {
      if (vo == null || vo.guildInfo == null) { return; }
      
      //clear the list
      ClearList();
      
      // Must be stored before SetSliderValue, which reads giftsVo rather than the argument.
      giftsVo = vo;

      giftLevel.text = DataStr.getString("guild.gift.level") + " " + vo.guildInfo.giftLevel.ToString();	

      //set the level slider
      SetSliderValue();

		  // The two strings are passed as the format arguments of the localized rule text.
		  string[] resetTime =  SetResetTime(vo.resetSeconds);
  
      string disResetTimeStr = DataStr.getString("guild.gift.rule", resetTime);
      
      string bonus = string.Empty;      
      
      // When feature 105 is on, a line with the VIP toggle level and extra ratio is appended below
      // the rule text.
      if(ApplicationVO.IsFeatureOn(105))
      {
  			int toggleLv = gdsProxy.GetGuildVipToggleLevel();
  			float rate = gdsProxy.GetGuildVipExtraRatio();
        string str = DataStr.getString( "vip.guildGiftPt.text.unlock2", toggleLv, rate );
        bonus += "\n" + str;
      }
      
      resetTimeLabel.text = disResetTimeStr + bonus;	
      
      foreach (GuildGiftItemVO item in vo.gifts)
      {           
        if (item != null)
        {
            GuildGiftItem it = Instantiate(itemPrefab) as GuildGiftItem;

            it.transform.parent = giftGrid.transform;
            it.transform.localPosition = new Vector3(0f,0f,0f);
            it.transform.localScale = new Vector3(1f, 1f, 1f);

            it.SetContent(item, vo.guildInfo.curGiftPoints);
            it.parentView = this;
            giftList.Add(it);
            
        }  
      }
      giftGrid.Reposition();
            
    }
    
    //show the the guild gifts according to the result you recieved
    public void ShowGifts(GuildChestItemsVO vo)
    {
    
    	if(vo.isfound)
    	{
	    	chestGiftView.gameObject.SetActive(true);
	    	chestGiftView.SetContent(vo);
      }
      else
      {
        // On confirmation, the first page of LOOKUP_COUNT gifts is requested again.
        ConfirmationVO confimationVO = new ConfirmationVO(DataStr.getString("guild.gift.reset"), String.Empty, 1, delegate (bool yes) {
          if (yes) 
          {
            gp.getGuildGifts("0", LOOKUP_COUNT.ToString());
          }
        },false);        
        confimationVO.IngoreMask = true;
        ApplicationFacade.Instance.SendNotification("showConfirmation", confimationVO);
      }
    }

    public void CollectChestCallback(GameObject go)
    {				
	    chestGiftView.gameObject.SetActive(false);

      if (collectedItem != null)
      {
        collectedItem.Refresh();
      }
      // Cleared so that a later callback without a new collect does not refresh the same row
      // again.
      collectedItem = null;
    }
    
}
