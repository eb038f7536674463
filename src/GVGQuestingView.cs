/*
 * Drives the GvG questing screen: SetContent with enter data resets progress, counters and player
 * level, SetContent with move data clears per-step state, and SetDelayInfo and RefreshFeatWhenMove
 * update the display from stored replies. Visual sequences (map fade, background shake, feat drop,
 * stage complete, boss appearance and NPC dialog) report their end to the owner as string events
 * through onViewEvent. The feat drop is chained through NGUI tween callbacks named by string:
 * PlayItemAnim, then OnDropItemAnimEnd, BeginItemDropTween, EndFeatFlyAnim and EndItemDropTween,
 * which calls PlayItemAnim again until featShow is zero. onViewEvent must be assigned and
 * SetContent(enter) called before these run, since material ratios divide by the stored enter
 * data.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class GVGQuestingView : MonoBehaviour
{
	public UILabel questName;
	public UILabel progress;
	public UISlider questProgress;
	public UILabel level;
	public UISlider expBar;
	public UILabel matrialNum;
	public UILabel medaNum;
	
	public UILabel itemCount1;
	public UISprite itemIcon1;
	public UILabel itemCount2;
	public UISprite itemIcon2;
	public OTA_UITexture  itemOTATex1;
	public EXT_UITexture itemTex1;
	public EXT_UITexture itemTex2;
	public GameObject itemShowRoot1;
	public GameObject itemShowRoot2;

	public GameObject vipItemShowRoot;
	public UILabel vipBonusExpLabel;
	public UISprite vipSprite;

	public Animation itemAnim1;
	public Animation itemAnim2;
	
	/// <summary>
	/// Feat count queued by SetItem("feat") and consumed by PlayItemAnim, which resets it to zero;
	/// zero means nothing is left to show and the chain ends with "EndItemAnim".
	/// </summary>
	private int featShow = 0;
	/// <summary>
	/// Selects the fly target in BeginItemDropTween and EndAPBPFlyAnim: -1 none, 1 feat (set by
	/// PlayItemAnim), 2 and 3 checked by EndAPBPFlyAnim.
	/// </summary>
	private int currItemAnimType = -1;
	
	public NpcDialogView dialogPrefab;
	private NpcDialogView dialog;
	public GameObject dialogRoot;
	
	public Animation aniBg;
	/// <summary>
	/// OnAniBgEnd repeats the shake while this is true and fewer than 10 passes have ended;
	/// StopAniBgShake clears it so the current pass is the last.
	/// </summary>
	private bool bShaking = true;
	private int nShakeCount = 0;
	
	public TweenScale stageCompleteAnim;
	public EXT_UITexture stageCompleteTex;
	
	public Animation aniBossAppear;
	public UILabel bossAppearText;
	
	public UITexture backGround;
	public UITexture backGroundMove;
	public OTA_UITexture backGround_ota;
	public OTA_UITexture backGroundMove_ota;
	public GameObject mapScale;
	private string lastMapRes = string.Empty;
	
	/// <summary>
	/// Set by WillExitQuest and cleared by SetContent(enter); only when set does OnDisable unload
	/// the background textures, otherwise they stay loaded while the view is hidden.
	/// </summary>
	private bool bWillExitQuest = false;
	
	public GameObject[] canHideObject;
	
	public Action<string> onViewEvent;//对手问Mediator的事件

	public GameObject mAddMatrialBtn;

    // для CityEvent
    public CityEventCityDetailsView           CityEventDetailsView;
    private QuestType                         CurrentQuestType;
    private int                               CrtGradeScore;
    /// <summary>
    /// Reset to -1 on each enter and passed as-is to ShowCityEventScoreReward.
    /// </summary>
    private int                               CityEventCurrencyItemID = -1;
    private QuestRewardNewVO                  CrtGradeRewardVO;
    private int                               CrtScoreOfPlayer;
    private int                               CrtRankOfPlayer;
    private int                               NextGradeRewardScore;
    /// <summary>
    /// Cleared on each move and after a reward is shown; UpdateCityEventStatistic shows a reward
    /// only while it is true.
    /// </summary>
    private bool                              bCityEventNewRewardGrade = false;


	/// <summary>
	/// Latest enter and move replies; RefreshMaterial and RefreshFeatWhenMove divide by
	/// mEnterData.fullMaterials and read mMoveData, so both must be set first.
	/// </summary>
	private GvGQuestEnterVO mEnterData;
	private GvGQuestMoveVO mMoveData;

	void Awake()
	{
		// The dialog is created once, parented under dialogRoot at zero offset and unit scale, and
		// its clicks are routed to NpcDialogClick.
		dialog = Instantiate(dialogPrefab) as NpcDialogView;
		dialog.transform.parent = dialogRoot.transform;
		dialog.transform.localPosition = Vector3.zero;
		dialog.transform.localScale = Vector3.one;
		
		dialog.eventHandler = NpcDialogClick;
	}
	
	void OnDisable()
	{
		// Stopping coroutines here means a pending EndBossAppear or OnEndWalkingAnim does not
		// raise its event if the view is disabled mid-sequence.
		aniBossAppear.gameObject.SetActive(false);
		
		StopAllCoroutines ();
		
		if(bWillExitQuest)
		{
			ReleaseBackgroundTexture();
		}
	}
	
	public void WillExitQuest(){
		bWillExitQuest = true;
	}
	
	private void ReleaseBackgroundTexture()
	{
		TextureHelper.UnloadTexture(backGround);
		TextureHelper.UnloadTexture(backGroundMove);
		lastMapRes = string.Empty;
	}

	public void SetContent(GvGQuestEnterVO vo,GvGBuildingVO buildVo)
	{
		mEnterData = vo;

        CityEventCurrencyItemID = -1;

		bWillExitQuest = false;
		
		if(vo.success)
		{
			dialogRoot.SetActive(false);
			
			// A successful reply with another logic code updates nothing: only the two city-event
			// codes show the time-out alert (first flag true for the hide case), and every
			// non-success code returns early with the dialog hidden.
			if (vo.logicCode != ELogicCode.SUCCESS) {
				switch (vo.logicCode) {
			    case ELogicCode.CITY_EVENT_END_ERROR:
                    CityEventCityDetailsView.ShowTimeOutAlert(false, false); // for city event
			        break;
                case ELogicCode.CITY_EVENT_HIDE_ERROR:
                    CityEventCityDetailsView.ShowTimeOutAlert(true, false); // for city event
                    break;
			    }
				return;
			}
			
			questName.text = buildVo.name;
			questProgress.gameObject.SetActive(true);
			progress.text = 0 + "%";
			questProgress.sliderValue = 0;
			
			StopAniBgShake();
			HideItemAnim();
			
			medaNum.text = vo.gotFeat.ToString();
			matrialNum.text = vo.material.ToString();
			// Float division gives the bar fill; for example 30 material of 120 full gives 0.25.
			expBar.sliderValue = ((float)vo.material)/mEnterData.fullMaterials;
			
			RefreshPlayerInfo();
		}
		else
		{
		}
	}

	public void SetContent(GvGQuestMoveVO vo)
	{
        bCityEventNewRewardGrade = false;

		mMoveData = vo;
		
		if(vo.success)
		{
			StopAniBgShake();
			HideItemAnim();
		}
		else
		{
		}
	}
	
	public void SetDelayInfo(GvGQuestMoveVO vo,int totalStep)
	{
		// A negative step value leaves the progress label and slider unchanged.
		if(vo.userGuildInfo.gvgStepInfo >= 0)
		{
			// Example: step 1 of 8 gives 0.125, which is 12.5 percent and rounds away from zero to
			// "13%" while the slider gets 0.125; step 1 of 3 gives "33%".
			float persent = ((float)(vo.userGuildInfo.gvgStepInfo))/totalStep;
			double temp = persent*100;
			temp = Math.Round(temp,0,MidpointRounding.AwayFromZero);
			progress.text = (int)temp + "%";
			questProgress.sliderValue = persent;
		}
	}	
	
	public void SetItem(string itemName, 
	                    int count, 
	                    System.Collections.Generic.Dictionary<string, int> dropItem = null, 
	                    System.Collections.Generic.Dictionary<int, int> additionalItemInfo = null)
	{
		// Only "feat" (any case) is recognised, and its count replaces rather than adds to the
		// queued value; other names and both dictionaries are ignored.
		switch(itemName.ToLower())
		{
			case "feat":
				featShow = count;
				break;
		}
	}


	public void FadeInMap(string mapRes)
	{
		// Both OTA textures load the same resource at the same version so the static and moving
		// backgrounds match.
		int version = GDSProxy.Instance.GetOTAResVersion(mapRes,"2");
		backGround_ota.SetQuestRes(mapRes,version);
		backGroundMove_ota.SetQuestRes(mapRes,version);
				
		// Scales the map from 1.2 to 1 over one second while the moving background fades from
		// transparent to white; the static background stays hidden until FadeInEnd re-enables it.
		TweenScale scale =  TweenScale.Begin(mapScale,1f,Vector3.one);
		scale.from = new Vector3(1.2f,1.2f,1);
		scale.eventReceiver = this.gameObject;
		scale.callWhenFinished = "FadeInEnd";
		
		TweenColor color = TweenColor.Begin(backGroundMove.gameObject,1,Color.white);
		color.from = new Color(1,1,1,0);
		backGround.gameObject.SetActive(false);
		MainContainer.SetCameraBackGround(Color.black);
	}
	
	public void FadeOutMap()
	{
		// Mirror of FadeInMap: scale grows to 1.2 and the moving background fades out, and
		// FadeOutEnd then raises "OnFadeOutEnd".
		TweenScale scale = TweenScale.Begin(mapScale,1f,new Vector3(1.2f,1.2f,1));
		scale.from = Vector3.one;
		scale.eventReceiver = this.gameObject;
		scale.callWhenFinished = "FadeOutEnd";
		
		TweenColor color = TweenColor.Begin(backGroundMove.gameObject,1,new Color(1,1,1,0));
		color.from = Color.white;
		backGround.gameObject.SetActive(false);
		MainContainer.SetCameraBackGround(Color.black);
	}
	
	public void FadeInEnd()
	{
		backGround.gameObject.SetActive(true);
		MainContainer.SetCameraBackGround(Color.black);
	}

	void FadeOutEnd()
	{
		onViewEvent("OnFadeOutEnd");
	}

	public void RefreshFeatWhenMove()
	{
		// Reads the counters from the latest move reply rather than from the enter data.
		matrialNum.text = mMoveData.userGuildInfo.gvgMaterials.ToString();
		medaNum.text = mMoveData.userGuildInfo.gvgGotFeat.ToString();
		float value = ((float)mMoveData.userGuildInfo.gvgMaterials)/mEnterData.fullMaterials;
		expBar.sliderValue = value;
	}
	
	public void RefreshPlayerInfo()
	{
		PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
		level.text = player.level.ToString();
	}
	
	public void RefreshExp()
	{
		PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
		level.text = player.level.ToString();
	}
	
	public void RefreshGold()
	{ 
	}
	
	public void RefreshFeat(int feat)
	{
		medaNum.text = feat.ToString();
	}
	
	public void RefreshMaterial(int material)
	{
		matrialNum.text = material.ToString();
		float value = ((float)material)/mEnterData.fullMaterials;
		expBar.sliderValue = value;
	}
	
	private void PlayDropAnim(ref int showNumber, string soundName, int animType,bool isSprite, string iconName)
	{
		this.itemAnim1.gameObject.SetActive(true);
		this.itemAnim1.Rewind();
		this.itemAnim1.Play();
		SoundHelper.PlaySFX( soundName );
			
		this.currItemAnimType = animType;
		itemCount1.text = "+" + showNumber.ToString();
	
		if(isSprite){
			itemIcon1.spriteName = "chrome_ap_icon_b";
			itemIcon1.MakePixelPerfect();
		}
		// The caller's counter is passed by reference and zeroed here so the same amount is not
		// shown twice.
		showNumber = 0;
	}
	
	public void PlayItemAnim()
	{
		// Both drop roots, offsets and icons are reset before deciding, so each call shows at most
		// one drop and starts from a clean layout.
		currItemAnimType = -1;
		
		this.itemAnim1.gameObject.SetActive(false);
		this.itemAnim2.gameObject.SetActive(false);
		itemShowRoot1.gameObject.transform.localPosition = Vector3.zero;
		itemShowRoot2.gameObject.transform.localPosition = Vector3.zero;
		this.itemIcon1.gameObject.SetActive(true);
		this.itemIcon1.alpha = 1;
		this.itemIcon2.alpha = 1;
		this.itemTex1.gameObject.SetActive(false);
		this.itemOTATex1.gameObject.SetActive(false);
		this.vipItemShowRoot.SetActive(false);
		
		ScreenAdapter sa1 = itemAnim1.gameObject.GetComponent<ScreenAdapter>();
		sa1.adp_offset.x = 0;
		sa1.adp_offset.y = 0;
		sa1.ReAdjust();
			
		ScreenAdapter sa2 =  itemAnim2.gameObject.GetComponent<ScreenAdapter>();
		sa2.adp_offset.x = 0;
		sa2.adp_offset.y = 0;
		sa2.ReAdjust();
		
		if(featShow > 0)
		{
			currItemAnimType = 1;

			this.itemAnim1.gameObject.SetActive(true);
			this.itemAnim1.Play();

			SoundHelper.PlaySFX( "SFX/Quest/Appear/Experience" );

			itemCount1.text = "[FFFFFF]+" + featShow.ToString();
			itemIcon1.spriteName = "common_icon_feat";
			itemIcon1.MakePixelPerfect();
			
			// Shifts the feat drop 150 units left of its adapted position.
			sa1.adp_offset.x = -150;
			sa1.ReAdjust();
	
			featShow = 0;
		}
		else
		{
			// Nothing queued, so the owner is told the item sequence is over.
			onViewEvent("EndItemAnim");
		}
	}
	
	public void OnDropItemAnimEnd()
	{
		// Invoke with zero delay runs BeginItemDropTween later instead of inside the current
		// callback.
		Invoke("BeginItemDropTween",0);
	}
    
	public void PlayItemSound(int itemid)
	{
		string s = string.Empty;
		// Ids 1, 2, 4 and 8 have their own collect sounds, 15 and 16 share one, and any other id
		// falls back to the Stamina sound.
		switch (itemid)
		{
            case 1:
                s = "SFX/Quest/Collect/Mana";
                break;
            case 2:
                s = "SFX/Quest/Collect/Stamina";
                break;
            case 4:
                s = "SFX/Quest/Collect/Charms";
                break;
            case 8:
                s = "SFX/Quest/Collect/Gold";
                break;
            case 15:
            case 16:
                s = "SFX/Quest/Appear/Scroll";
                break;
            default:
                s = "SFX/Quest/Collect/Stamina";
                break;
		}
		
	   	SoundHelper.PlaySFX( s );
	}

	
	public void BeginItemDropTween()
	{
		string target = string.Empty;
		string spinAttribute = string.Empty;
		string flyFinishCallBack = string.Empty;
		
		// Only type 1 gets a target; for other types the target stays empty and no fly tween
		// starts.
		switch (currItemAnimType)
		{
            case 1:
                target = "anim_target_gold";
                flyFinishCallBack = "EndFeatFlyAnim";
                break;
            default:
                break;
		}
		
		if(!string.IsNullOrEmpty(target))
		{
			GameObject targetObj = GameObject.FindGameObjectWithTag(target);
			if(targetObj != null)
			{			
				// The target's bounds are taken relative to itemShowRoot1's parent so the tween
				// end point is in the same local space; z -10 keeps it in front.
				Bounds vBound = NGUIMath.CalculateRelativeWidgetBounds(itemShowRoot1.transform.parent, targetObj.transform);
				Vector3 vPos = vBound.center;
				vPos.z = -10;
				TweenPosition tp = TweenPosition.Begin(itemShowRoot1.gameObject, 0.2f, vPos);
				tp.eventReceiver = this.gameObject;
				tp.callWhenFinished = flyFinishCallBack;
				tp.Play(true);			  	
			}
			else
			{
				// Without a tagged target the finish callback is sent directly so the chain still
				// reaches EndItemDropTween.
				Debug.LogWarning("!Can't find the target " + target);
				
				gameObject.SendMessage(flyFinishCallBack, this, SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
		
		switch (spinAttribute)
		{
			case "spin1":
				TweenScale spin1 = TweenScale.Begin(itemShowRoot1, 0.1f, new Vector3(0.1f, 1, 1));
				spin1.style = UITweener.Style.PingPongOnce;
				spin1.callWhenFinished = "EndItemDropTween";
				spin1.eventReceiver = this.gameObject;
				
				spin1.Play(true);
				break;
			case "spin2":
				TweenScale spin2 = TweenScale.Begin(itemShowRoot2, 0.1f, new Vector3(0.1f, 1, 1));
				spin2.style = UITweener.Style.PingPongOnce;
				spin2.callWhenFinished = "BeginGoldFlyAnim";
				spin2.eventReceiver = this.gameObject;
				
				spin2.Play(true);
				break;
			default:
				break;
		}
	}
	
	public void EndFeatFlyAnim()
	{
		this.itemAnim1.gameObject.SetActive(false);
		GameObject targetObj = GameObject.FindGameObjectWithTag("anim_target_gold");
		if(targetObj != null)
		{			
			// Pulses the target to 1.2 and back once, then refreshes the counters so the number
			// changes as the drop lands.
			TweenScale spin1 = TweenScale.Begin(targetObj, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			spin1.style = UITweener.Style.PingPongOnce;
			spin1.Play(true);
			
			RefreshFeatWhenMove();
		}
		
		SoundHelper.PlaySFX( "SFX/Quest/Experience" );
		Invoke("EndItemDropTween",0.1f);
	}
	
	/// <summary>
	/// Flies itemShowRoot2 to the target and continues with EndGoldFlyAnim; when the tag is missing
	/// no callback follows.
	/// </summary>
	public void BeginGoldFlyAnim()
	{
		GameObject targetObj = GameObject.FindGameObjectWithTag("anim_target_gold");
		if(targetObj != null)
		{			
			Bounds vBound = NGUIMath.CalculateRelativeWidgetBounds(itemShowRoot2.transform.parent, targetObj.transform);
			Vector3 vPos = vBound.center;
			vPos.z = -10;
			TweenPosition tp = TweenPosition.Begin(itemShowRoot2.gameObject, 0.2f, vPos);
			tp.callWhenFinished = "EndGoldFlyAnim";
			tp.eventReceiver = this.gameObject;
			tp.Play(true);
			
			SoundHelper.PlaySFX( "SFX/ItemAnim" );			
		}		
	}
	
	public void EndGoldFlyAnim()
	{
		this.itemAnim2.gameObject.SetActive(false);
		GameObject targetObj = GameObject.FindGameObjectWithTag("anim_target_gold");
		if(targetObj != null)
		{
			TweenScale spin1 = TweenScale.Begin(targetObj, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			spin1.style = UITweener.Style.PingPongOnce;
			spin1.Play(true);
			RefreshGold();
			
			SoundHelper.PlaySFX( "SFX/Quest/Gold" );
		}
		Invoke("EndItemDropTween",0.1f);
	}
	
	public void EndAPBPFlyAnim()
	{
		string target = string.Empty;
		switch (currItemAnimType)
		{
			case 2:
				target = "anim_target_ap";
				break;
			case 3:
				target = "anim_target_bp";
				break;
		}
		
		if(!string.IsNullOrEmpty(target))
		{
			GameObject targetObj = GameObject.FindGameObjectWithTag(target);
			if(targetObj != null)
			{
				TweenScale spin1 = TweenScale.Begin(targetObj, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
				spin1.style = UITweener.Style.PingPongOnce;
				spin1.Play(true);
				RefreshPlayerInfo();
			}
		}
		
		Invoke("EndItemDropTween",0.1f);
	}
	
	public void EndItemDropTween()
	{
		HideItemAnim();
		// After hiding both drops, waits 0.3 seconds and re-enters PlayItemAnim to show the next
		// drop or end the sequence.
		Invoke("PlayItemAnim", 0.3f);
	}
	
	public void HideItemAnim()
	{
		this.itemAnim1.Stop();
		this.itemAnim2.Stop();
		
		this.itemAnim1.gameObject.SetActive(false);
		this.itemAnim2.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The count is the number of passes already done; OnAniBgEnd stops on the pass that brings it
	/// to 10, so 0 gives ten passes and 7 gives three.
	/// </summary>
	public void PlayAniBgShake(int count = 0)
	{
		this.bShaking = true;
		this.nShakeCount = count;
		
		this.aniBg.Play();
		SoundHelper.PlaySFX( "SFX/Quest/Advance" );
	}
	
	public void StopAniBgShake()
	{
		this.bShaking = false;
	}
	
	public void OnAniBgEnd()
	{
		this.nShakeCount++;
		if(this.bShaking && this.nShakeCount < 10)
		{
			// Rewind restarts the clip that is still playing, continuing the shake without a new
			// Play call.
			aniBg.Rewind();
			SoundHelper.PlaySFX( "SFX/Quest/Advance" );
		}
		else
		{
			aniBg.Stop();
			// The shake leaves the background offset, so its position is reset before walking
			// ends.
			aniBg.transform.localPosition = Vector3.zero;
			this.nShakeCount = 0;
			this.bShaking = false;
			OnShakingEnd();
		}
	}
	
	public void OnShakingEnd()
	{
		StartCoroutine(OnEndWalkingAnim());

		this.backGroundMove.gameObject.transform.localScale = new Vector3(1136, 768, 1);
	}
	
	public IEnumerator OnEndWalkingAnim()
	{
		// Yielding once delays "StopWalk" by one frame after the shake ends.
		yield return null;
		onViewEvent("StopWalk");
	}
	
	public void PlayStageComplete()
	{
		TextureHelper.SetTexture(stageCompleteTex, TextureManager.Instance.GetStageComplete(), false);
		stageCompleteAnim.gameObject.SetActive(true);

		stageCompleteAnim.ResetToBegin();
		stageCompleteAnim.Play(true);

		// The overlay stays for two seconds; EndStageComplete raises the event before unloading
		// the texture.
		Invoke("EndStageComplete",2f);
		 
	}
	
	public void EndStageComplete()
	{
		stageCompleteAnim.gameObject.SetActive(false);
		
		onViewEvent("EndStageComplete");
		
		TextureHelper.UnloadTexture(stageCompleteTex);
	}
	
	public void HideUI()
	{
		foreach(GameObject go in canHideObject)
		{
			go.SetActive(false);
		}
		
		// ShowUI does not undo these two calls; it restores only canHideObject and chat.
		MainContainer.ActiveApBp(false);
		MainContainer.HideSideBar(true);
		ApplicationFacade.Instance.SendNotification("show_chat",false);
	}
	
	public void ShowUI()
	{
		foreach(GameObject go in canHideObject)
		{
			go.SetActive(true);
		}
		
		ApplicationFacade.Instance.SendNotification("show_chat",true);
	}
	
	public void ShowBossAppear(int index)
	{		
		HideUI();

		this.aniBossAppear.gameObject.SetActive(true);
		this.aniBossAppear.Rewind();
		this.aniBossAppear.Play();
		
		SoundHelper.PlaySFX( "SFX/Quest/BossAppear" );
		// The UI stays hidden for the two seconds EndBossAppear waits before restoring it and
		// raising "EndBossAppear".
		StartCoroutine(EndBossAppear());
	}
	
	public IEnumerator EndBossAppear()
	{
		yield return new WaitForSeconds(2f);

		ShowUI();
		aniBossAppear.gameObject.SetActive(false);
		onViewEvent("EndBossAppear");
	}
	
	public void ShowNpcDialog(TalkVO talk)
	{
		dialogRoot.SetActive(true);
		dialog.SetContent(talk);
	}
	
	public void NpcDialogClick(bool ok)
	{
		// Either choice closes the dialog and raises the same "CloseNpcDialog" event.
		dialogRoot.SetActive(false);
		
		onViewEvent("CloseNpcDialog");
	}
	
	public void OnClick1(GameObject obj)
	{
		// One-button confirmation with localized text and no callback; OnClick2 differs only in
		// the text key.
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.gold.confirmation"), string.Empty, 1, null);
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}
	
	public void OnClick2(GameObject obj)
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.exp.confirmation"), string.Empty, 1, null);
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}


	public void UpdateCityEventNewGrade()
	{
        UpdateCityEventStatistic();
	}


    // for CityEvent
    public bool   UpdateCityEventStatistic()
    {
        // Without a details view nothing is updated and no reward is shown.
        if (null == CityEventDetailsView)
        {
            return false;
        }

        CityEventDetailsView.SetContent(CrtScoreOfPlayer, CrtRankOfPlayer, CrtGradeScore, CrtGradeRewardVO);

        // Example: score 520, grade 500, next 1000 shows the 500 reward, moves the grade to 1000
        // and clears the flag, so a repeat call returns false.
        if (bCityEventNewRewardGrade && CrtScoreOfPlayer >= CrtGradeScore) 
        {
            MainContainer.ShowCityEventScoreReward(CrtGradeRewardVO
                                                  , CrtGradeScore
                                                  , CityEventCurrencyItemID
                                                  , CityEventDetailsView.gameObject.transform
                                                  , null);

            CrtGradeScore = NextGradeRewardScore;
            bCityEventNewRewardGrade = false;

            return true;
        }

        return false;
    }
}
