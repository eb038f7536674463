/*
 * Subscription reward panel. SetContent sets the title and days-left text, rebuilds the grid with
 * one SubscriptionRewardItem per reward, and staggers the first-time animations. It then either
 * centres a short row with dragging off or scrolls a long row so that today is near the left edge.
 * Close clicks go to closeCallback.
 */
using UnityEngine;
using PrideRo;
using System.Collections.Generic;

public class SubscriptionRewardView : MonoBehaviour
{
	public UILabel title;
	public UILabel desc1;
	public SubscriptionRewardItem itemPrefab;	
	public UIGrid itemGrid;
	public UIDraggablePanel dragPanel;
	public UIImageButton btn_close;
	public System.Action closeCallback;
	
	private SubscriptionRewardVO data;	
	
	// Use this for initialization
	void Start ()
	{
		Utils.BindButtonClickEvent(btn_close.gameObject, "OnCloseClick", gameObject);		
	}

    public void OnCloseClick()
    {
        // Relies on the mediator having set closeCallback in OnRegister.
        closeCallback();
    }

    /// <summary>
    /// Children are collected before any are removed, because unparenting during the loop would
    /// shift the child indices. Each one is detached so the grid stops counting it while Destroy is
    /// still pending.
    /// </summary>
    private void clearGrid()
    {
        List<GameObject> removeObjList = new List<GameObject>();
        for (int i = 0; i < itemGrid.transform.childCount; i++)
        {
            removeObjList.Add(itemGrid.transform.GetChild(i).gameObject);
        }
        foreach (GameObject obj in removeObjList)
        {
            obj.transform.parent = null;
            Destroy(obj);
        }
    }
		
	public void processDebugData()
	{
		for (int i = 0; i < data.rewards.Length; i++)
		{
			data.rewards[i].isToday = false;
		}
		// Needs at least one reward, because it indexes the last element.
		data.rewards[data.rewards.Length-1].isToday = true;
		data.rewards[data.rewards.Length-1].status = SubscripitonRewardItemStatus.FirstGet;
	}
	
	public void SetContent(SubscriptionRewardVO content)
	{
		data = content;	
		
		RewardItemVO itemData = new RewardItemVO();
		itemData.type = 1;
		itemData.subtype = data.itemId;
		itemData.fixData();
		title.text = itemData.fix_name;
		
		desc1.text = DataStr.getString("mysteryBox.tip.daysLeft", data.daysLeft);		
		clearGrid();
		int rewardsNum = data.rewards.Length;
		bool animateStarted = false;
		for (int i = 0; i < data.rewards.Length; i++)
		{
			SubscriptionRewardItem root = Instantiate(itemPrefab) as SubscriptionRewardItem;
			root.transform.parent = itemGrid.transform;
			root.transform.localPosition = new Vector3(0, 0, 0);
			root.transform.localScale = new Vector3(1f, 1f, 1f);	
			// Zero-padded names such as "0007" make name order match index order, so "0002" sorts
			// before "0010".
			root.name =  i.ToString("D4");
			root.SetContent(data.rewards[i]);		
			
			// FirstMiss cells animate at 0.7 s. A FirstGet cell waits 2.5 s only if a FirstMiss
			// came earlier in the list, and 0.7 s otherwise.
			if (data.rewards[i].status == SubscripitonRewardItemStatus.FirstMiss)
			{				
				animateStarted = true;
				root.startAnimate(0.7f);
			}
			
			if (data.rewards[i].status == SubscripitonRewardItemStatus.FirstGet)
			{
				if (animateStarted)
				{
					root.startAnimate(2.5f);
				}
				else
				{
					root.startAnimate(0.7f);
				}
			}			
		}		
		
		itemGrid.repositionNow = true;
		
		float cellWidth = itemGrid.cellWidth;

		// Up to 7 cells fit, so the row is shifted by half the empty cells. For example, 5 rewards
		// with a cellWidth of 100 move it 100*(2/2) = 100.
		if (data.rewards.Length <= 7)
		{
			itemGrid.transform.localPosition = new Vector3(0, itemGrid.transform.localPosition.y, itemGrid.transform.localPosition.z);
			dragPanel.ResetPosition();	
			dragPanel.enableDrag = false;
			dragPanel.MoveRelative(new Vector3(cellWidth * ((7.0f - data.rewards.Length)/2f), 0f, 0f));
		}
		else
		{
			dragPanel.enableDrag = true;
			int todayIndex = findTodayIndex();
			// The index is clamped to the range [2, n-5] so that today lands in the third visible
			// cell. For example, with 10 rewards, today at 8 becomes 5, so x = 3 and the panel
			// moves -300 with a cellWidth of 100. Today at 0 becomes 2 and gives no shift.
			if (todayIndex < 2)
			{
				todayIndex = 2;
			}
			else if (rewardsNum - 1 - todayIndex < 4)
			{
				todayIndex = rewardsNum - 1 - 4;
			}
			float x = todayIndex - 2;
			dragPanel.ResetPosition();
			dragPanel.MoveRelative(new Vector3(-cellWidth*x, 0f, 0f));
		}
	}
	
	/// <summary>
	/// Returns day-1 of the first reward marked today, so days are counted from 1, and returns 0
	/// when none is marked.
	/// </summary>
	private int findTodayIndex()
	{
		foreach (SubscriptionRewardItemVO subItem in data.rewards)
		{
			if (subItem.isToday)
			{
				return subItem.day-1;
			}
		}
		return 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
