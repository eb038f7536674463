/*
 * Shows the player's tower keys in a slide-out list of seven slots, filled from
 * TowerMapProxy.keyList with counts taken from ItemProxy. Tapping a key opens a dialog with its
 * description, and the knob toggles the slide tween.
 */
using UnityEngine;

public class TowerMapKeyList : MonoBehaviour
{
	public GameObject listKnob;
	public TweenPosition ani;
	
	public CommonReward[] rewards;
	
	public GameObject keyHint;
	
	private bool playFlag = true;
	
	void Start(){
		UIEventListener.Get(listKnob).onClick = onKnobClick;
	}
	
	public void updateList()
	{
		TowerMapProxy towerMapProxy = ApplicationFacade.Instance.RetrieveProxy("TowerMapProxy") as TowerMapProxy;
		int[] keys = towerMapProxy.keyList;
		
		// Keys fill the last slots: with 3 keys, slots 0 to 3 are hidden and slots 4, 5 and 6 show
		// keys 0, 1 and 2.
		for(int i = 0; i < 7 - keys.Length; i++)
		{
			rewards[i].gameObject.SetActive(false);
		}
		
		for(int i = 7 - keys.Length; i < 7; i++)
		{
			rewards[i].gameObject.SetActive(true);
			QuestRewardNewVO rew = new QuestRewardNewVO();
			rew.extra = new RewardItemVO();
			rew.extra.type = (int)RewardItemType.ITEM;
			rew.extra.subtype = keys[i - (7 - keys.Length)];
			
			ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			ItemVO itemVO = itemProxy.FindItem(rew.extra.subtype);
			
			rew.count = itemVO.itemCount;
			
			rew.extra.fixData();
			rewards[i].forceShowNumber = true;
			rewards[i].SetContentCustomly(rew);
			rewards[i].GetComponent<UIEventListener>().onClick = onClickItems;
		}
	}
	
	void onClickItems(GameObject go)
	{
		ConfirmationVO c = new ConfirmationVO(DataStr.getString("BossTower.keyInfo." +
			go.GetComponent<CommonReward>().Data.extra.subtype),
			string.Empty, ConfirmationVO.ConfirmType.CLOSE, null);
		ApplicationFacade.Instance.SendNotification("showConfirmation", c);
	}
	
	public void onKnobClick(GameObject g){
		// playFlag true means the list is closed, so this plays forward to open it and hides the
		// hint.
		ani.Play(playFlag);
		if(playFlag){
			//close the hint
			keyHint.SetActive(false);
			SoundHelper.PlaySFX("UI/Sidebar/Left/Open");
		}else{
			keyHint.SetActive(true);
			SoundHelper.PlaySFX("UI/Sidebar/Left/Close");
		}
		playFlag = !playFlag;
	}
	
	public void ShowItems()
	{
		// Opens the list only if it is closed; it never closes it.
		if (playFlag)
		{
			onKnobClick(null);
		}
	}
}
