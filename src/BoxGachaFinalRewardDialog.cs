/*
 * Shows a masked popup of reward rows. SetContent wipes the table, may swap the title key, clones
 * the hidden row template once per reward and asks the table to lay itself out again. The screen
 * mask is turned on when the object is enabled and on every frame, and off when it is disabled, so
 * it follows the popup's active state.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRo;

public class BoxGachaFinalRewardDialog : MonoBehaviour
{
	public UITable ItemsRoot;

	public CommonReward ItemPrefab;

	public DUILocalize title;

	// Use this for initialization
	void Start()
	{
		ItemPrefab.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update()
	{
		MainContainer.ShowScreenMask(true);
	}

	void OnEnable()
	{
		MainContainer.ShowScreenMask(true);
	}

	void OnDisable()
	{
		MainContainer.ShowScreenMask(false);
	}

	public void SetContent(QuestRewardNewVO[] itemsVO, string titleStrKey = null)
	{
		ClearItems();
		
		if(itemsVO == null)
		{
			return;
		}

		// A null key keeps whatever title an earlier call set.
		if(titleStrKey != null)
		{
			title.SetKey(titleStrKey);
		}

		for(int i = 0; i < itemsVO.Length; i++)
		{
			if(itemsVO != null)
			{
				QuestRewardNewVO item = itemsVO[i] as QuestRewardNewVO;
				AddItem(item);
			}
			else
			{
				AddItem(null);
			}
		}
		ItemsRoot.repositionNow = true;
	}

	public void OnClose()
	{
		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Clears the reward items.
    /// </summary>
    private void ClearItems()
    {
        List<Transform> tmp = ItemsRoot.children;
        foreach (var obj in tmp)
        {
            // Destroy only takes effect at the end of the frame, so detaching first keeps the old
            // rows out of the table's next layout pass.
            obj.parent = null;
            Destroy(obj.gameObject);
        }
    }

	public void AddItem(QuestRewardNewVO itemVO)
	{
		CommonReward newitem = GameObject.Instantiate(ItemPrefab) as CommonReward;
        newitem.gameObject.transform.parent = ItemsRoot.transform;
        newitem.gameObject.transform.localScale = Vector3.one;
		newitem.gameObject.transform.localPosition = new Vector3(0, 0, -1);
		newitem.openCardProfile = true;
		newitem.gameObject.SetActive(true);


		// The second argument is true only for a non-null reward.
		newitem.SetContentCustomly(itemVO, itemVO == null ? false : true, true, true);

		if ( null != itemVO )
        {
            // The red alert is on only for a subscription-box reward whose param1 equals 1. Any
            // other non-null reward turns it off, and a null reward leaves it as the cloned
            // template had it.
            if (null != itemVO.extra && itemVO.extra.specialType == SpecialItemType.SubscriptionBox && itemVO.extra.param1 == 1)
        	{
		       	newitem.gameObject.GetComponent<SubscriptionRewardNotifier>().setRedAlert(true);
        	} 
        	else
        	{	
        		newitem.gameObject.GetComponent<SubscriptionRewardNotifier>().setRedAlert(false); 	
        	}
        }
	}
}
