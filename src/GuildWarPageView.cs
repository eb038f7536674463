/*
 * Shows the guild war entrance page, with preview textures for the base and the battleground and
 * buttons that enter either one through GvGProxy. SetContent creates the info slider under
 * InfoRoot once and reloads both previews on every call. ShowGvGTimeView pops up a time selection
 * view. IsShowingTimeView blocks a second view until the first one's popFinishHandler calls
 * CloseGvGTimeView.
 */
using UnityEngine;
using System;

public class GuildWarPageView : MonoBehaviour {
	private const string OTA_TEX_BASE_ENTRANCE_PREVIEW_NAME = "GuildWarBaseEntrancePreview";
	private const string OTA_TEX_BATTLE_GROUND_ENTRANCE_PREVIEW_NAME = "GuildwarBattleGroundEntrancePreview";
	public GameObject InfoRoot;
    public GuildWarInfoSlider InfoSliderPrefab;
	public GameObject SelectTimeRoot;
	public GvGSelectTimeView GvGSelectTimePrefab;
	public UIImageButton BaseEntranceTrigger;
	public UIImageButton BattleGroundEntranceTrigger;
	public OTA_UITexture BasePreview;
	public OTA_UITexture BattleGroundPreview;

    private GuildWarInfoSlider InfoSlider;
	private bool IsShowingTimeView;
	private GvGSelectTimeView SelectTimeView;

	void Start(){
		
		UIEventListener.Get(BaseEntranceTrigger.gameObject).onClick = OnBaseEntranceTriggerClicked;
		UIEventListener.Get(BattleGroundEntranceTrigger.gameObject).onClick = OnBattleGroundEntranceTriggerClicked;
	}
	
	void OnDisable(){
	}
	
	public void SetInvisible(){
		ClearList();
	}
	
	
	
	
	public void ClearList(){

	}
	
	
	public void SetContent(GuildWarEntrancePageVO vo){
		if(vo == null){
			return;
		}
		
		ClearList();


		//setup Slider
		if(InfoSlider == null){
			// Created on the first SetContent only; later calls reuse the same slider.
			InfoSlider = (GuildWarInfoSlider)GameObject.Instantiate(this.InfoSliderPrefab);
			InfoSlider.gameObject.transform.parent = this.InfoRoot.transform;
			InfoSlider.gameObject.transform.localScale = Vector3.one;
			InfoSlider.gameObject.transform.localPosition = Vector3.zero;


		}

		BasePreview.SetMiscRes(OTA_TEX_BASE_ENTRANCE_PREVIEW_NAME, false, AssetPoolId.DEFAULT, true, null);
		BattleGroundPreview.SetMiscRes(OTA_TEX_BATTLE_GROUND_ENTRANCE_PREVIEW_NAME, false, AssetPoolId.DEFAULT, true, null);
	}

	void OnBaseEntranceTriggerClicked(GameObject obj){
		GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
		proxy.EnterGvGBase();
	}
	
	void OnBattleGroundEntranceTriggerClicked(GameObject obj){

	    GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
		// The fte_command_msg notification goes out before battleground data is requested with the
		// FIELD_VIEWER show type.
		ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_command_gvgbattleground_enter");
		proxy.GetBattleGroundData((int)GvGProxy.BattleGroundFiledShowType.FIELD_VIEWER);
	}

	public void ShowGvGTimeView(GvGGetTimeVO vo){
		if(!IsShowingTimeView){
			IsShowingTimeView = true;
			GvGSelectTimeView view = (GameObject.Instantiate(GvGSelectTimePrefab)) as GvGSelectTimeView;
			view.gameObject.SetActive(true);
			view.transform.parent = SelectTimeRoot.transform;
			view.transform.localPosition = Vector3.zero;
			view.transform.localScale = Vector3.one;
			view.popFinishHandler += CloseGvGTimeView;
			
			view.SetContent(vo);
			view.startDrop();
			// Kept so CloseGvGTimeView can find and destroy this view.
			SelectTimeView = view;
		}
	}
	
	public void CloseGvGTimeView(object sender, System.EventArgs e){
		// The view is detached from its parent before being destroyed, and the flag is cleared so
		// another view can open.
		SelectTimeView.gameObject.transform.parent = null;
		GameObject.DestroyObject(SelectTimeView.gameObject);
		IsShowingTimeView = false;
	}
}
