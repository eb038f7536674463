/*
 * Shows the info window for one tower floor: setContent fills the title, description, play-limit
 * text, reward and key icons and the boss card from a FloorNode, and onOkClick enters that floor
 * through the boss tower map proxy. Rewards and keys are laid out the same way, with a single item
 * in a center slot and several in a grid of four. Tapping any reward, key or the boss card opens
 * its profile.
 */
using UnityEngine;

public class TowerInfo : MonoBehaviour {
	public UILabel towerName;
	public UILabel towerDesc;
	public CommonReward[] rewards;
	public CommonReward[] keys;
	public CommonReward centerReward;
	public CommonReward centerKey;
	
	public OTA_UITexture tipIcon;
	
	public UILabel remainingTimesLabel;
	
	public Card boss;
	
	private FloorNode d;
	
	void Start(){
		foreach(CommonReward reward in rewards){
			reward.openCardProfile = true;
			UIEventListener.Get(reward.gameObject).onClick = cardClick;
		}
		centerReward.openCardProfile = true;
		UIEventListener.Get(centerReward.gameObject).onClick = cardClick;
		
		foreach(CommonReward key in keys){
			key.openCardProfile = true;
			UIEventListener.Get(key.gameObject).onClick = cardClick;
		}
		centerKey.openCardProfile = true;
		UIEventListener.Get(centerKey.gameObject).onClick = cardClick;
		
		boss.TouchToOpenCardProfile = true;
		boss.clickHandler += onBossClick;
	}
	
	public void setContent(FloorNode f){
		d = f;
		
		tipIcon.SetMiscRes ("item_10038", false);
		
		string floorN = DataStr.getString("bossTower.floor.name."+d.floorId.ToString());
		// The title format takes the floor's order number and its localized name.
		towerName.text = DataStr.getString("bossTower.info.title.name", f.orderId.ToString(), floorN);
		
		towerDesc.text = DataStr.getString("bossTower.floor.desc."+f.floorId.ToString());
		
		// A limitTotal of 0 means unlimited plays; otherwise the text is formatted from limit and
		// limitTotal.
		if(f.limitTotal == 0){
			remainingTimesLabel.text = DataStr.getString("BossTower.floorInfo.playUnlimited");
		}else{
			remainingTimesLabel.text = DataStr.getString("BossTower.floorInfo.playLimit",
				f.limit, f.limitTotal);
		}
		
		if(f.rewards != null){
			
			if(f.rewards.Length == 1){
				foreach(CommonReward reward in rewards){
					reward.gameObject.SetActive(false);
				}
				centerReward.gameObject.SetActive(true);
				centerReward.SetContentCustomly(f.rewards[0],
					true,false,true);
			}else{
				centerReward.gameObject.SetActive(false);
				// Always walks four slots, so the rewards array needs at least four entries. Items
				// past the fourth are not shown, and an empty array hides all four slots and the
				// center slot.
				for(int i=0;i<4;i++){
					if(i < f.rewards.Length){
						rewards[i].gameObject.SetActive(true);
						rewards[i].SetContentCustomly(f.rewards[i],
							true,false,true);
					}else{
						rewards[i].gameObject.SetActive(false);
					}
				}
			}
		}else{
			foreach(CommonReward reward in rewards){
				reward.gameObject.SetActive(false);
			}
			centerReward.gameObject.SetActive(false);
		}
		
		if(f.keys != null){
			if(f.keys.Length == 1){
				foreach(CommonReward key in keys){
					key.gameObject.SetActive(false);
				}
				centerKey.gameObject.SetActive(true);
				centerKey.SetContentCustomly(f.keys[0],true,false,true);
			}else{
				centerKey.gameObject.SetActive(false);
				// Same four-slot layout as the rewards above.
				for(int i=0;i<4;i++){
					if(i < f.keys.Length){
						keys[i].gameObject.SetActive(true);
						keys[i].SetContentCustomly(f.keys[i],true,false,true);
					}else{
						keys[i].gameObject.SetActive(false);
					}
				}
			}
		}else{
			foreach(CommonReward key in keys){
				key.gameObject.SetActive(false);
			}
			centerKey.gameObject.SetActive(false);
		}
		
		GDSProxy gds = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
		// The boss card is looked up by bossId in the game data proxy.
		DeckItemVO bossVO = gds.gds_GetDeckItemVO(d.bossId);
		boss.SetContent(bossVO, null, false);
	}
	
	public void onBossClick(object sender, SimpleEventArgs args){
		DeckItemVO vo = args.data as DeckItemVO;
		// Only a DeckItemVO payload opens the card browser.
		if(vo != null){
			ApplicationFacade.Instance.SendNotification("showCardBrowser", vo);
		}
	}
	
	public void onCloseClick(){
		gameObject.SetActive(false);
		SoundHelper.PlaySFX("UI/Button/Tap");
	}
	
	void cardClick(GameObject g){
		g.GetComponent<CommonReward>().OnClick();
	}
	
	public void onOkClick(){
		
		
		// Closes this window before asking the proxy to enter the floor; cancelling the dialog
		// does nothing.
		ConfirmationVO.ConfirmCallback cb = delegate(bool yes) {
			if(yes){
				//close infowindow
				onCloseClick();
				//go to floor
				BossTowerMapProxy bossProxy = ApplicationFacade.Instance.RetrieveProxy("BossTowerMapProxy") as BossTowerMapProxy;
				bossProxy.Enter(d.floorId);
			}
		};
		
		// A currentFloorId of -1, or one equal to this floor, skips the dialog. Otherwise the
		// player is warned, using that floor's order number, that they will switch away from it.
		if(TowerMapView.instance.d.currentFloorId != -1  &&  
			TowerMapView.instance.d.currentFloorId != d.floorId){
			int floorO = TowerMapView.instance.d.findFloorNodeByFloorId(TowerMapView.instance.d.currentFloorId).orderId;
			string confirmStr = DataStr.getString("bossTower.changeAnotherFloor", floorO);
			ConfirmationVO msg = new ConfirmationVO(confirmStr, string.Empty, ConfirmationVO.ConfirmType.OK_CANCEL, cb);
			ApplicationFacade.Instance.SendNotification("showConfirmation", msg);
		}else{
			cb(true);
		}
	}
}
