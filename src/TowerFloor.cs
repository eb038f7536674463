/*
 * Displays one floor of the tower map. setContent fills it from a FloorNode: Boss and Optional
 * floors get a door with rewards, Rewards floors get a chest, and a null node hides the object.
 * The node is kept in d, which OnEnable reuses to redraw and which the click handler reads to
 * choose which notification to send. Stars do not appear at once: updateStar starts a coroutine
 * that reveals them a frame later, and only for unlocked floors on an active object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TowerFloor : MonoBehaviour {
	
	public GameObject doorNode;
	public UILabel doorLabel;
	public Card boss;
	
	public GameObject rewardNode;
	public UILabel rewardLabel;
	public UILabel rewardDesc;
	
	public CommonReward[] doorRewards;
	public PosAdjuster tableAdjuster;
	
	public GameObject starNode;
	public UISprite star1;
	public UISprite star2;
	public UISprite star3;
	
	public GameObject sword;
	
	public UISprite rewardChest;
	
	public bool starUpdateFlag = false;
	
	public FloorNode d;
	
	void Start(){
		UIEventListener.Get(this.gameObject).onClick = floorClick;
		
		foreach(CommonReward reward in doorRewards){
			reward.openCardProfile = true;
			UIEventListener.Get(reward.gameObject).onClick = cardRewardClick;
		}
		
		starNode.SetActive(false);
	}
	
	/// <summary>
	/// Waits one frame, then shows the star node and one sprite per earned star, e.g. star 2 turns
	/// on star1 and star2; it only turns sprites on, so setContent must turn all three off first.
	/// </summary>
	IEnumerator showStar(){
		yield return 3;
		starNode.SetActive(true);
		if(d.star >= 1) star1.gameObject.SetActive(true);
		if(d.star >= 2) star2.gameObject.SetActive(true);
		if(d.star >= 3) star3.gameObject.SetActive(true);
	}
	
	public UILabel floorNumLabel;
	
	public GameObject difficultyGlow1;
	public GameObject difficultyGlow2;
	
	public GameObject blueEye;
	public GameObject yellowEye;
	
	public UISprite doorSprite;
	public UISprite lockDoorSprite;
	
	public GameObject yellowDoorGlow;
	
	public void setContent(FloorNode f){
		starNode.SetActive(false);
		if(f==null){
			gameObject.SetActive(false);
			return;
		}
		d = f;
		doorNode.SetActive(false);
		rewardNode.SetActive(false);
		sword.SetActive(false);
		
		floorNumLabel.text = d.orderId.ToString();
		
		if(f.floorType == FloorType.Boss || f.floorType == FloorType.Optional){
			//normal floor
			doorNode.SetActive(true);
			// Any nonzero locked value shows the lock door and hides every glow.
			if(f.locked!=0){
				doorSprite.gameObject.SetActive(false);
				lockDoorSprite.gameObject.SetActive(true);
				yellowDoorGlow.SetActive(false);
				difficultyGlow1.SetActive(false);
				difficultyGlow2.SetActive(false);
			}else{
				doorSprite.gameObject.SetActive(true);
				lockDoorSprite.gameObject.SetActive(false);
				if(f.isCurrentLevel){
					doorSprite.spriteName = "door_grey";
					yellowDoorGlow.SetActive(true);
				}else{
					doorSprite.spriteName = "door_close";
					yellowDoorGlow.SetActive(false);
				}
			}
			
			// Difficulty 1 picks the orange label, the yellow eye and the first glow, and any
			// other value picks the blue set. Glows appear only once the floor has a star, and
			// eyes only when it is unlocked.
			int diff = GDSProxy.Instance.GetBossTowerFloorDifficultyLevel(1, f.floorId);
			
			if(diff == 1){
				difficultyGlow1.SetActive(f.star!=0);
				difficultyGlow2.SetActive(false);
				doorLabel.color = new Color(1.0f, 0.5568628f, 0.0f);
				
				blueEye.SetActive(false);
				yellowEye.SetActive(f.locked == 0);
			}else{
				difficultyGlow1.SetActive(false);
				difficultyGlow2.SetActive(f.star!=0);
				doorLabel.color = new Color(0.38431373f, 0.8784314f, 1.0f);
				
				blueEye.SetActive(f.locked == 0);
				yellowEye.SetActive(false);
			}
			
			star1.gameObject.SetActive(false);
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			doorLabel.text = DataStr.getString("bossTower.floor.name."+d.floorId);
			//rewards;
			for(int i=0;i<doorRewards.Length;i++){
				if(d.rewards != null  &&  i < d.rewards.Length){
					doorRewards[i].gameObject.SetActive(true);
					doorRewards[i].SetContent (d.rewards[i]);
				}else{
					doorRewards[i].gameObject.SetActive(false);
				}
			}
			
			if(d.rewards != null  &&  d.rewards.Length > 0){
				tableAdjuster.AdjustToCenter (d.rewards.Length);	
			}
			
			updateStar();
		}else if(f.floorType == FloorType.Rewards){
			rewardNode.SetActive(true);
			rewardLabel.text = DataStr.getString("bossTower.floor.name."+d.floorId);
			if(d.claimed == 1){
				rewardChest.spriteName = "towerMapChest_open";
			}else{
				rewardChest.spriteName = "towerMapChest";
			}
			
		}
	}
	
	public void updateStar(){
		if(d != null  &&  d.locked == 0  &&  gameObject.activeInHierarchy){
			StartCoroutine(showStar());
		}
	}
	
	void OnEnable(){
		// Redraws from the saved node, because updateStar skips the star coroutine while the
		// object is inactive.
		updateStar();
		if(d != null){
			setContent(d);
		}
	}
	
	void cardRewardClick(GameObject g){
		g.GetComponent<CommonReward>().OnClick();
	}
	
	void floorClick(GameObject g){
		if(d.floorType == FloorType.Boss || d.floorType == FloorType.Optional){
			// Only a locked value of exactly 1 blocks the click here, and it returns before the
			// tap sound plays.
			if(d.locked == 1){
				return;
			}
			
			ApplicationFacade.Instance.SendNotification("tower_map_show_floor", d);
		}else if(d.floorType == FloorType.Rewards  &&  d.claimed == 0){
			ApplicationFacade.Instance.SendNotification("tower_map_show_reward", d);
		}
		SoundHelper.PlaySFX("UI/Button/Tap");
	}
}
