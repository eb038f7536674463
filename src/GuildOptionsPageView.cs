/*
 * Shows a guild's options page and keeps the leader's edits in step with the server through
 * GuildProxy. SetContent fills the join type, the three rank titles and the description from a
 * GuildOptionVO. It switches between the leader controls (disband, or undisband with a countdown)
 * and the member leave control, then snapshots the values into preSetting and curSetting. Update
 * copies the live widget text into curSetting every frame, and OnSaveBtnClicked validates the
 * titles and sends curSetting only when it differs from preSetting. When the page is disabled for
 * a leader, pending options and a changed description are submitted automatically.
 */
using UnityEngine;
using System;
using PrideRo;

public class GuildOptionsPageView : MonoBehaviour {
	public JoinTypeItem joinTypeItem;
	public UILabel titleLabel;

	//------for Leader
	public GameObject leaderContrl;
	public GameObject disbandGO;
	public UILabel disbandInfoLabel;
	public UIImageButton disbandBtn;

	public GameObject unDisandGO;
	public UIImageButton undisbandBtn;
	public UILabel undisbandTimeTip;
	public UILabel undiabandTime;

	//-----for common members
	public GameObject leaveControl;
	public UILabel leaveInfoLabel;
	public UIImageButton leaveBtn;

	public UIImageButton saveBtn;
	public GameObject maskCollider;

	private GuildProxy gp;
	public GuildMainView parentView;
	public GuildOptionVO gVO;

	public CountDownControl countDown;
	public UIInput guildDesc;
	public UIInput[] titleInputGroup = new UIInput[3];
	public UILabel descLabel;

	/// <summary>
	/// Values last known to be on the server; comparing curSetting against them lets an unchanged
	/// page send nothing.
	/// </summary>
	private OptionsSetting preSetting = new OptionsSetting();
	private OptionsSetting curSetting = new OptionsSetting();
	/// <summary>
	/// Description last loaded or submitted; OnDescSubmit and OnDisable skip the edit request when
	/// the text matches it.
	/// </summary>
	private string cacheDesc = string.Empty;

	private void Start(){
		gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;


		UIEventListener.Get(disbandBtn.gameObject).onClick = OnDisbandBtnClicked;
		UIEventListener.Get(undisbandBtn.gameObject).onClick = OnUndisbandBtnClicked;
		UIEventListener.Get(leaveBtn.gameObject).onClick = OnLeaveBtnClicked;
		UIEventListener.Get(saveBtn.gameObject).onClick = OnSaveBtnClicked;

	}

	private void OnDisable(){
		// gp is only set in Start, so a page disabled before Start ran skips saving. Saving also
		// needs the server connection container to be active and member type 1, which SetContent
		// treats as leader. The save goes through the same validation and change check as the
		// button.
		if(gp != null && DServerConnection.container.gameObject.activeInHierarchy){
			if(gVO.guildInfo.memberType == 1){
				OnSaveBtnClicked(null);
				if(cacheDesc != descLabel.text){
					OnDescSubmit(descLabel.text);
				}
			}
		}
	}

	public void OnDisbandBtnClicked(GameObject go){
		// The confirmation text is formatted with the guild's disband expiry time, and
		// disbandGuild is called only when the player answers yes.
		string msg = DataStr.getString("guild.confirm.disband", gVO.guildInfo.disbandExpireTime);

		ConfirmationVO vo = new ConfirmationVO(msg, DataStr.getString("guild.options.disband"), 3, delegate(bool yes){
			if(yes){
				gp.disbandGuild();

			}else{

			}
		}, false);
		
		vo.IngoreMask = true;
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}


	public void OnUndisbandBtnClicked(GameObject go){
		gp.undisbandGuild();
	}

	public void OnLeaveBtnClicked(GameObject go){
		string msg = DataStr.getString("guild.confirm.leave");
		
		ConfirmationVO vo = new ConfirmationVO(msg, DataStr.getString("guild.options.leave"), 3, delegate(bool yes){
			if(yes){
				gp.leaveGuild();

			}else{

			}
		}, false);
		
		vo.IngoreMask = true;
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}

	public void OnSaveBtnClicked(GameObject go){
		// Trimming first means titles that differ only by surrounding spaces are treated as
		// duplicates, and titles are saved without those spaces.
		curSetting.leaderAlias = curSetting.leaderAlias.Trim();
		curSetting.officerAlias = curSetting.officerAlias.Trim();
		curSetting.memberAlias = curSetting.memberAlias.Trim();

		// An invalid title shows an error dialog and returns before preSetting changes, so a later
		// save tries again.
		if(!Utils.IsValidGuildTitleName(curSetting.leaderAlias) ||
		   !Utils.IsValidGuildTitleName(curSetting.officerAlias) || 
		   !Utils.IsValidGuildTitleName(curSetting.memberAlias)){
			ConfirmationVO vo = new ConfirmationVO(DataStr.getString("guild.options.guildTitleError"), string.Empty, 1, null, true);

			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
			return;
		}

		if(curSetting.leaderAlias == curSetting.officerAlias || 
		   curSetting.officerAlias == curSetting.leaderAlias || 
		   curSetting.leaderAlias == curSetting.memberAlias || 
		   curSetting.officerAlias == curSetting.memberAlias){

			ConfirmationVO vo = new ConfirmationVO(DataStr.getString("guild.options.guildTitleDup"), string.Empty, 1, null, true);
			
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
			return;
		}

		// Once the request is sent, preSetting takes curSetting's values, so repeated clicks or
		// the OnDisable save don't resend identical options.
		if(!curSetting.IsEqual(preSetting)){
			gp.saveGuildOption(curSetting); 
			preSetting.Clone(curSetting);
		}
	}


	private void Update(){
		UpdateSaveButtonState();
	}

	/// <summary>
	/// Mirrors the join type, the three title labels and the description label into curSetting;
	/// because it runs every frame, OnSaveBtnClicked always sees the latest widget text.
	/// </summary>
	private void UpdateSaveButtonState(){
		curSetting.joinType = joinTypeItem.joinType;

		curSetting.leaderAlias = titleInputGroup[0].label.text;
		curSetting.officerAlias = titleInputGroup[1].label.text;
		curSetting.memberAlias = titleInputGroup[2].label.text;
		curSetting.desc = descLabel.text;
	}

	public EXT_UITiledSprite[] title0Sprite = new EXT_UITiledSprite[4];
	/// <summary>
	/// Leaders get the input background and everyone else the stone rectangle, applied to each
	/// sprite in title0Sprite.
	/// </summary>
	public void SetInputBGByType(bool leader){
		if(leader){
			foreach(EXT_UITiledSprite sp in title0Sprite){
				sp.spriteName = "chat_input_bg";
			}

		}else{
			foreach(EXT_UITiledSprite sp in title0Sprite){
				sp.spriteName = "common_stone_rect";
			}
		}
	}

	public void SetContent(GuildOptionVO vo){
		gVO = vo; 

		saveBtn.gameObject.SetActive(false);
		joinTypeItem.SetContent(vo.guildInfo.joinType);
		// An empty alias falls back to the localized default title, e.g. an empty leaderAlias
		// shows the guild.title.leader text.
		titleInputGroup[0].label.text = vo.guildInfo.leaderAlias.Length > 0 ? vo.guildInfo.leaderAlias : DataStr.getString("guild.title.leader");
		titleInputGroup[1].label.text = vo.guildInfo.officerAlias.Length > 0 ? vo.guildInfo.officerAlias : DataStr.getString("guild.title.officer");
		titleInputGroup[2].label.text = vo.guildInfo.memberAlias.Length > 0 ? vo.guildInfo.memberAlias : DataStr.getString("guild.title.member");

		if(vo.guildInfo.memberType == 1){//leader ctrl
			joinTypeItem.MarkUseable(true);
			titleLabel.text = "[e08000]" + DataStr.getString("guild.options.guildTitle")
				+ " " + DataStr.getString("guild.options.guildTitleTip");
			joinTypeItem.SetEnable(true);
			maskCollider.SetActive(false);

			leaveControl.SetActive(false);
			leaderContrl.SetActive(true);
			// guildStatus 1 shows the disband button; any other status shows the undisband control
			// and starts the countdown from leftTimeSec.
			if(vo.guildInfo.guildStatus == 1){
				disbandGO.SetActive(true);
				unDisandGO.SetActive(false);

			}else{
				disbandGO.SetActive(false);
				unDisandGO.SetActive(true);

				countDown.SetContent(vo.guildInfo.leftTimeSec);
			}

			Color c = new Color(254/255f, 241/255f, 212/255f, 255/255f);
			descLabel.color = c;

		}else{//common member
			joinTypeItem.MarkUseable(false);
			joinTypeItem.SetEnable(false);

			titleLabel.text = "[e08000]" + DataStr.getString("guild.options.guildTitle");
			maskCollider.SetActive(true);
			leaveControl.SetActive(true);
			leaderContrl.SetActive(false);
			saveBtn.gameObject.SetActive(false);

			joinTypeItem.SetEnable(false);

			descLabel.color = Color.grey; 
		}

		SetInputBGByType(vo.guildInfo.memberType == 1 ? true : false );

		//other fields
		descLabel.text = vo.guildInfo.desc;
		cacheDesc = descLabel.text;


		//reset options cache
		preSetting.joinType = joinTypeItem.joinType;

		// The snapshot is read from the labels after defaults are applied, so default titles count
		// as unchanged and don't trigger a save.
		preSetting.leaderAlias = titleInputGroup[0].label.text;
		preSetting.officerAlias = titleInputGroup[1].label.text;
		preSetting.memberAlias = titleInputGroup[2].label.text;
		preSetting.desc = vo.guildInfo.desc;

		// curSetting starts equal to preSetting; Update then overwrites it with the widget values.
		curSetting.joinType = preSetting.joinType;

		curSetting.leaderAlias = preSetting.leaderAlias;
		curSetting.officerAlias = preSetting.officerAlias;
		curSetting.memberAlias = preSetting.memberAlias;
		curSetting.desc = preSetting.desc;
	}


	/// <summary>
	/// Only the leader view is toggled: undisbanding brings the disband button back.
	/// </summary>
	public void UndisbandSuccess(GuildUndisbandVO vo){
		if(vo.guildInfo.memberType == 1){
			disbandGO.SetActive(true);
			unDisandGO.SetActive(false);
		
		}
	}

	/// <summary>
	/// After a disband the leader sees the undisband control, with the countdown restarted from the
	/// server's remaining seconds.
	/// </summary>
	public void DisbandSuccess(GuildDisbandVO vo){
		if(vo.guildInfo.memberType == 1){
			disbandGO.SetActive(false);
			unDisandGO.SetActive(true);
			countDown.SetContent(vo.guildInfo.leftTimeSec);
		}
	}

	public void OnDescSubmit(string input){
		if(input != cacheDesc){
			// Sends the guild id and the new text only when the text differs from cacheDesc, then
			// caches it so the same text isn't sent twice.
			gp.editGuildDesc(gVO.guildInfo.id.ToString(), input);
			cacheDesc = input;
		}
	}
}
