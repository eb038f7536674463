/*
 * Shows one row of the guild gift list and offers static lookups into the chest table
 * GuildProxy.GuildChest. The page view calls SetContent with the row's data and the guild's
 * current gift points. Clicking the collect button parks the row in parentView.collectedItem and
 * sends a collect request, so the page view can later call Refresh on it. Clicking the icon
 * broadcasts "notification_guild_gift_check" with the row's data. Repeatable gifts show remaining
 * uses and the points left in the current cycle; one-off gifts move through states 0, 1 and 2.
 */
using UnityEngine;
using PrideRo;
public class GuildGiftItem : MonoBehaviour 
{
	public static int indexInList = 0;
	
	private bool bCollected = false;
  public UILabel giftChestName;
	public UILabel giftPointLabel;
	public UILabel giftLeftTimes;
  public UIImageButton collectButton;
  public OTA_UITexture giftIcon;
	public GuildGiftItemVO ivo;
	public GuildGiftPageView parentView;
	public UILabel collectBtnLabel;
	public GameObject item;

	private GuildProxy gp;
	
	void Start()
	{
		UIEventListener.Get(collectButton.gameObject).onClick = OnCollect;
    UIEventListener.Get(item).onClick = OnItemIcon;
		gp = ApplicationFacade.Instance.RetrieveProxy( GuildProxy.NAME ) as GuildProxy;
	}
	void Update()
	{
		
	}
	
	void OnDistory()
	{
		indexInList = 0;
	}
	
    //function to get the gift selected
    public void OnCollect(GameObject go)
    {
			// Set before the request goes out, so the page view's collect callback knows which row
			// to refresh.
			parentView.collectedItem = this;
			gp.CollectChest(ivo.id.ToString());
    }
    
    //to add function to check what they have clicked on
    public void OnItemIcon(GameObject go)
    {
			ApplicationFacade.Instance.SendNotification("notification_guild_gift_check",ivo);
    }
    
    public void Refresh()
    {			
			// Repeatable chests stay collectable while uses remain; one-off chests are shown as
			// collected with the button disabled.
			if(ivo.repeat)
			{				
				giftPointLabel.gameObject.SetActive(true);
				Utils.SetLabel(collectBtnLabel, DataStr.getString("giftbox.collect"));				
				
				if(ivo.giftLeftTimes > 0)
				{
					collectButton.isEnabled = true;	
				}
				else
				{
					collectButton.isEnabled = false;	
				}
				
			}			
			else
			{						
				giftPointLabel.gameObject.SetActive(false);								
				Utils.SetLabel(collectBtnLabel, DataStr.getString("giftbox.collected"));				
				collectButton.isEnabled = false;					
			}
    }
    
		//set the contents of guildgiftitem based on the ivo values
    public void SetContent(GuildGiftItemVO vo, int curPoints)
    {
      if (vo == null) { return; }
			ivo = vo;
			if(vo.repeat)
			{
				// Repeatable chests get the localized repeat tag in parentheses in front of their
				// name.
				giftChestName.text = string.Format("({0}){1}", DataStr.getString("guild.guildgift.repeat"),GetGuildGiftTypeNameByID(ivo.chestid));
			}
			else
			{
      	giftChestName.text = GetGuildGiftTypeNameByID(ivo.chestid);
			}
      giftIcon.SetMiscRes(GetGuildGiftIconNameByID(ivo.chestid), false, AssetPoolId.DEFAULT, true, null);
			
			if(vo.repeat)
			{
				giftLeftTimes.gameObject.SetActive(true);
				giftLeftTimes.text = DataStr.getString("guild.guildgift.leftTimes", new object[]{ivo.giftLeftTimes});
				
				// Computes the points still missing in the current repeat cycle. The cycle length
				// is the points of the chest-table row whose level equals vo.id, and such a row
				// with nonzero points is needed for this modulo. Example: 2500 points with a
				// 1000-point cycle leaves 500, so 500 more are shown as needed.
				int curPo = curPoints % GetGuildGiftNeedPointsByLevel(vo.id); 
				int needPoints = GetGuildGiftNeedPointsByLevel(vo.id) - curPo;
				
				giftPointLabel.gameObject.SetActive(true);
				giftPointLabel.text = DataStr.getString("guild.gift.loopNeedPoints", new object[]{needPoints});
				Utils.SetLabel(collectBtnLabel, DataStr.getString("giftbox.collect"));
					
				if(ivo.giftLeftTimes != 0)
				{
					collectButton.isEnabled = true;	
				}
				else
				{
					collectButton.isEnabled = false;	
				} 
			}	
			else
			{		
      	// State 0 means the gift is not yet reached, and the gap is measured against the points of
      	// level vo.id - 1. Example: 800 required and 500 held shows 300; at 800 or more the label
      	// is hidden. States other than 0, 1 and 2 leave the label and button as they were.
      	if (vo.state == 0)
      	{
      		//show need for next gift
					giftPointLabel.gameObject.SetActive(true);
					int needPoints = GetGuildGiftNeedPointsByLevel(vo.id - 1) - curPoints;
					
					if(needPoints <= 0)
					{
						giftPointLabel.gameObject.SetActive(false);						
					}
					else
					{					
						giftPointLabel.gameObject.SetActive(true);
						giftPointLabel.text = DataStr.getString("guild.gift.needPoints", new object[]{needPoints});
					}
					
					Utils.SetLabel(collectBtnLabel, DataStr.getString("giftbox.collect"));
					
      		collectButton.isEnabled = false;
      	}
				else if (vo.state == 1)
				{
					//fullfill 
					giftPointLabel.gameObject.SetActive(false);
					Utils.SetLabel(collectBtnLabel, DataStr.getString("giftbox.collect"));
      		collectButton.isEnabled = true;
				}
				else if (vo.state == 2)
				{
					//if its collected
					giftPointLabel.gameObject.SetActive(false);
					Utils.SetLabel(collectBtnLabel, DataStr.getString("giftbox.collected"));				
					collectButton.isEnabled = false;		
				}
			}
    }
	   
    public static string GetGuildGiftIconNameByID(int id)
    {
    	// Each lookup scans the chest table linearly and returns the first non-null row whose id
    	// or level matches. A missing table or no match yields an empty string, or 0 for points.
    	if(GuildProxy.GuildChest != null)
    	{
    		foreach (GDS_GuildChest item in GuildProxy.GuildChest)
    		{
    			if(item != null && item.chestId == id)
    			{
    				return item.icon;
    			}	
    		}
    	}
    	return string.Empty;
    }

    public static string GetGuildGiftIconNameByLevel(int lv)
    {
    	if(GuildProxy.GuildChest != null)
    	{
    		foreach (GDS_GuildChest item in GuildProxy.GuildChest)
    		{
    			if(item != null && item.level == lv)
    			{
    				return item.icon;
    			}	
    		}
    	}
    	return string.Empty;
    }
    
    public static int GetGuildGiftNeedPointsByLevel(int lv)
    {
    	if(GuildProxy.GuildChest != null)
    	{
    		foreach (GDS_GuildChest item in GuildProxy.GuildChest)
    		{
    			if(item != null && item.level == lv)
    			{
    				return item.points;
    			}	
    		}
    	}
    	return 0;
    }
   
    public static string GetGuildGiftTypeNameByID(int id)
    {
    	if(GuildProxy.GuildChest != null)
    	{
    		foreach (GDS_GuildChest item in GuildProxy.GuildChest)
    		{
    			if(item != null && item.chestId == id)
    			{
    				// The type name is the localized string for the row's key.
    				return DataStr.getString(item.key);
    			}	
    		}
    	}
    	return string.Empty;
    }
    
    
    public static string GetGuildGiftTypeNameByLevel(int lv)
    {
    	if(GuildProxy.GuildChest != null)
    	{
    		foreach (GDS_GuildChest item in GuildProxy.GuildChest)
    		{
    			if(item != null && item.level == lv)
    			{
    				return DataStr.getString(item.key);
    			}	
    		}
    	}
    	return string.Empty;
    }

}
