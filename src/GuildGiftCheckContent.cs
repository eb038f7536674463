/*
 * Shows a modal dialog listing the rewards of one guild gift chest. CheckGiftInformation raises
 * the screen mask, fills the dialog through SetGiftCheckContent and then activates it, and
 * OnCloseGuildGiftCheck lowers the mask and hides it again. Each refill first destroys the
 * previous reward rows. It then builds one CommonReward per qualifying reward under the table and
 * asks the table to lay itself out again.
 */
using UnityEngine;
using PrideRo;

public class GuildGiftCheckContent : MonoBehaviour
{
    public UILabel chestName;
		public UITable giftContentDraggablePanel;		
		public CommonReward giftContentItem;
		
    void Start()
    {
				
    }

    void Update()
    {
        
    }
    

		//function to show this dialog
    public void CheckGiftInformation(GuildGiftItemVO itemVO){
    	MainContainer.ShowScreenMask(true, false, false,null,null, 0.6f);   		 
			SetGiftCheckContent(itemVO);
    	gameObject.SetActive(true);
    }
		
		//clear draggablePanel panel
		private void ClearItems()
		{
			if(giftContentDraggablePanel.children == null)
			{
				return;
			}
			
			foreach(Transform elem in giftContentDraggablePanel.children)
			{
				// Detaching first takes the row out of the table at once, because Destroy only
				// takes effect later in the frame; the coming reposition then sees only the new
				// rows.
				elem.parent = null;
				Destroy(elem.gameObject);
			}
		}

		//set refresh the dialog according to the ivo data
    public void SetGiftCheckContent(GuildGiftItemVO itemVO){
    	chestName.text = GuildGiftItem.GetGuildGiftTypeNameByID(itemVO.chestid);
    	ClearItems();
    	
    	if(itemVO == null)
    	{
    		return;
    	}
    	
    	if(itemVO.reward == null)
    	{
    		return;
    	}
    	for(int i = 0; i < itemVO.reward.Length;i++)
    	{
    		// Only rewards carrying a card or an extra get a row; entries where both are null are
    		// skipped.
    		if (itemVO.reward[i].card != null || itemVO.reward[i].extra != null)
       	{
       		QuestRewardNewVO itemElem = itemVO.reward[i];
        	AddItem(itemElem);
       	}
    	}
    	// Asks the table for a fresh layout once all new rows are parented to it.
    	giftContentDraggablePanel.repositionNow = true;     
    }
    
    public void AddItem(QuestRewardNewVO itemVO)
    {
			CommonReward item = Instantiate(giftContentItem) as CommonReward;
			item.gameObject.transform.parent = giftContentDraggablePanel.transform;
			// Rows are shown at 90% of the template's size, slightly in front on the z axis.
			item.gameObject.transform.localScale = 0.9f * Vector3.one;	
			item.gameObject.transform.localPosition = new Vector3(0,0,-1);
			item.openCardProfile = true;
			item.gameObject.SetActive(true);
			item.SetContentCustomly(itemVO,itemVO != null,true,true,true);
    }
    
    public void OnCloseGuildGiftCheck(){
      MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
    	gameObject.SetActive(false);
    }
    
    	 
}
