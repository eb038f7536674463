/*
 * Shows a mail attachment: its header, its body text and a grid of reward items. SetContent sets
 * the body and then rebuilds the rewards. The body label's encoding flag comes from SetHeader and
 * stays false until SetHeader runs, so SetHeader should be called before SetBody. Reward items are
 * cloned from a prefab under the grid and tracked in a list, so ClearRewards can destroy them
 * before each rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReadAttachMent : MonoBehaviour {
	public MailHeader comp_header;
	public UILabel lb_body;
	public UIImageButton btn_delete;
	private bool supportEncoding;
	public UIDraggablePanel dragPanel;

    public GameObject gg;
    public UITable table;
    public UIGrid grid;
    public EventRewardItem itemPref;
    public List<EventRewardItem> eventRewardItemList = new List<EventRewardItem>();

    public void SetHeader( MailItemVO head ){
		comp_header.isAttachment = true;
		comp_header.SetContent( head );		
		// Encoding is enabled only for mail whose sender uid is zero.
		supportEncoding = (head.senderUid == 0);
	}
	
	public void SetBody( string body ){
		lb_body.supportEncoding = supportEncoding;
		lb_body.text = body;
		
		btn_delete.gameObject.SetActive(true);

        // Scrolls the panel back to its start so the new body is shown from the top.
        dragPanel.ResetPosition();
	}

    private void addOneItem(RewardVO e)
    {
        EventRewardItem raward = GameObject.Instantiate(itemPref) as EventRewardItem;
        raward.gameObject.transform.parent = grid.gameObject.transform;
        raward.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        raward.gameObject.transform.localScale = new Vector3(1, 1, 1);


        raward.SetContent(e);

        raward.qnyLabel.alpha = 1f;


        eventRewardItemList.Add(raward);
    }
	public void SetReward(GetAttachmentVO vo){
        ClearRewards();

        if (vo.rewards != null && vo.rewards.Length > 0)
        {
            foreach (RewardVO e in vo.rewards)
            {
                if (e != null)
                {
                    // A reward with extra adds one item. Otherwise the reward adds one item per
                    // card entry, each showing the same reward, so three cards give three
                    // identical items. A reward with neither is skipped.
                    if (e.extra!=null)
                    {
                        addOneItem(e);
                    }else if(e.card != null && e.card.Length > 0 ){
                        for (int i = 0; i < e.card.Length; i++ )
                        {
                            addOneItem(e);
                        }                        
                    }
                }
            }
        }

        grid.Reposition();
	}
	
	
	public void SetContent(GetAttachmentVO vo){
		SetBody(vo.body);
		SetReward(vo);
	}
	
	public void OnCloseClick(){
		ApplicationFacade.Instance.SendNotification("module_close_attachment");
    }
    public void OnDeleteClick()
    {
        ApplicationFacade.Instance.SendNotification("response_del_attachment");
    }

    public void ClearRewards()
    {
        grid.Reposition();

        foreach (EventRewardItem e in eventRewardItemList)
        {
            if (e != null)
            {
                if (e.gameObject != null)
                {
                    // Destroying immediately removes the items this frame, so the Reposition below
                    // no longer lays them out.
                    GameObject.DestroyImmediate(e.gameObject);
                }
            }
        }

        eventRewardItemList.Clear();
        grid.Reposition();
    }
}
