/*
 * Drives the guild boss raid screen: SetContent shows the difficulty choices and the total boss
 * HP, and SetBattle hides the choices and, after a short delay, starts the fight through the base
 * class. Battle events refresh the HP bars and the drop boxes, and a box is visible only once HP
 * has fallen to that box's progress threshold. After a win, OpenDropBox, ShowDropBox and
 * CollectRewards call one another through timers or mask taps to reveal each box that has items,
 * then hand off to OpenStageStat. PlayItemAnim and BeginItemDropTween loop over pending rewards,
 * one kind at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Fabric;
using PrivetorLab.Core;
using PrideRo;

public class CastleBossView : BaseFighting 
{
	public IActionHandler actionHandler;		
	//boss choice select---------------------------------
	public GameObject[]						childBoss;
	public GameObject[]						childBossLock;
	public UISprite[]						childBossOptionIcon;
	public GameObject						childBossOption;
	/// <summary>
	/// Filled in Awake with every direct child of this object, so SetContent and SetContentDelay
	/// can turn the whole view off and back on.
	/// </summary>
	List<GameObject>						allRoots = new List<GameObject>();
	
	//used for collect option leave anim.
	bool 									isLeaving = false;

	//continue dialog------------------------------------
	public GameObject						continueObj;
	public CountDown						countDown;
	public UILabel							continueCost;

	//blood bar------------------------------------------
	public HpSlider							childBlood;
	public HpSlider 						sumBlood;
	public UILabel							childBlood_num;
	public UILabel							sumBlood_num;
	public UILabel							sumBlood_percents;
	public GameObject						subBlood;//hide this blood in final victory stat.
	public UISprite							difficultIcon;

	//drop bpx-------------------------------------------
	public EXT_UITexture[]					giftBox;//3 gift box
	/// <summary>
	/// Indexes battleData.box, not giftBox; the gift box slot is this index plus the offset that
	/// right-aligns the boxes, and ShowDropBox advances it after each box is shown.
	/// </summary>
	int 									giftBoxShowIndex = 0;
	public CommonList						giftResultList;

	//data-----------------------------------------------
	CastleBossVO							viewData;
	GuildBossBattle							battleData;
	//mono-----------------------------------------------
	public GuildBossForce 					guildBossForce;
	public UIButtonMessage					maskObject;
	
	public CountDown						leftTime;
	
	public UILabel							itemCount1;//stat dialog1's item count
	public UISprite							itemIcon1;//stat dialog1's item icon
	public UILabel							itemCount2;//stat dialog2's item count, only 2 items now.
	public UISprite							itemIcon2;//stat dialog2's item icon.
	public EXT_UITexture					itemTex1;//dynamic item's texture 
	public OTA_UITexture					ota_itemText1;
	public EXT_UITexture					itemTex2;//dynamic item's texture
	public GameObject						itemShowRoot1;
	public GameObject						itemShowRoot2;
	public Animation						itemAnim1;
	public Animation						itemAnim2;
	
	/// <summary>
	/// Pending reward amounts; PlayItemAnim shows the first nonzero kind on each call and zeroes it
	/// afterwards.
	/// </summary>
	int expShow 								=  0;
	int goldShow 								=  0;
	int fpShow	 								=  0;
	int apShow	 								=  0;
	int bpShow	 								=  0;
	RewardBaseVO itemShow 						=  null;
	/// <summary>
	/// Records which reward PlayItemAnim started: -1 none, 1 exp and gold, 2 ap, 3 bp, 4 fp, 5 drop
	/// item. BeginItemDropTween picks its tween path from it.
	/// </summary>
	int currItemAnimType 							= -1;
	
	public System.Action<string>		onViewEvent = null;
	
	override public void Awake()
	{
		base.Awake();
		
		#region bind dynamic anims
		// HP changes reported by the force re-evaluate which drop boxes are visible.
		guildBossForce.OnHpChanged = UpdateDropBox;
		
		eventHandler = OnBattleEvent;
		
		for(int i=0;i<transform.childCount;++i)
		{
			allRoots.Add(transform.GetChild(i).gameObject);
		}
		#endregion
	}
	
	// Use this for initialization
	public void Start () 
	{
		Vector3 _endPos = new Vector3(0,0,-30);
		// Begin adds or reuses the TweenScale and TweenPosition components that UpdateDropBox and
		// OpenDropBox later fetch with GetComponent and replay from their begin state.
		TweenScale.Begin(giftBox[0].transform.parent.gameObject,0.3f,Vector3.one);
		TweenPosition.Begin(giftBox[0].transform.parent.gameObject,0.3f,_endPos);
		TweenScale.Begin(giftBox[1].transform.parent.gameObject,0.3f,Vector3.one);
		TweenPosition.Begin(giftBox[1].transform.parent.gameObject,0.3f,_endPos);
		TweenScale.Begin(giftBox[2].transform.parent.gameObject,0.3f,Vector3.one);
		TweenPosition.Begin(giftBox[2].transform.parent.gameObject,0.3f,_endPos);
	}
	
	void OnEnable()
	{
		// Textures loaded here are released in OnDisable, so they stay loaded only while the view
		// is active.
		giftBox[0].setTexturePath("UI/dropBox_01", false);
		giftBox[1].setTexturePath("UI/dropBox_02", false);
		giftBox[2].setTexturePath("UI/dropBox_03", false);
	}

	void OnDisable()
	{
		for(int i=0;i<giftBox.Length;++i)
		{
			TextureHelper.UnloadTexture(giftBox[i]);
		}
	}
	
	//basic funcs.
	public void SetContent(CastleBossVO vo)
	{
		viewData = vo;
		
		// Turning every root off here and back on at the start of SetContentDelay resets the
		// children's active state before the content is rebuilt.
		for(int i=0;i<allRoots.Count;++i)
		{
			allRoots[i].SetActive(false);
		}
		
		itemAnim1.gameObject.SetActive(false);
		itemAnim2.gameObject.SetActive(false);
		
		SetContentDelay();
	}
	
	public void SetContentDelay()
	{
		for(int i=0;i<allRoots.Count;++i)
		{
			allRoots[i].SetActive(true);
		}
		
		if(viewData==null)
			return;
		
		CastleBossVO vo = viewData;
		
		// Fills the base fighting state from the VO's battle. battleData is then cleared, so
		// UpdateDropBox(0) below hides every drop box until SetBattle supplies box data.
		SetBattleData(vo.battle);
		
		btnSkip.gameObject.SetActive(false);
		continueObj.SetActive(false);
		subBlood.SetActive(false);
		maskObject.gameObject.SetActive(false);
		childBossOption.SetActive(true);
		isLeaving = false;
		battleData = null;
		
		// A null childs array counts as zero choices, which hides every childBoss slot.
		int len = vo.childs!=null?vo.childs.Length:0;
		
		for(int i=0;i<childBoss.Length;++i)
		{
			if(i<len)
			{
				childBoss[i].SetActive(true);
				UILabel lb = childBoss[i].GetComponentInChildren<UILabel>();
				lb.text = DataStr.getString("guild.boss.difficulty_"+(i+1));
				
				// A locked choice loses its collider and press scale, shows the lock overlay and
				// uses the grey icon.
				bool lockFlag = vo.childs[i].locked;
				UIEventListener listener = UIEventListener.Get(childBoss[i]);
				// The child VO stored here is what OnClickChildBoss passes on as the BeginFight
				// argument.
				listener.parameter = vo.childs[i];
				
				listener.onClick = OnClickChildBoss;
				
				childBoss[i].collider.enabled 						= !lockFlag;
				childBossLock[i].SetActive(lockFlag);
				childBoss[i].GetComponent<UIButtonScale>().enabled	= !lockFlag;
				
				if(!lockFlag)
				{
					childBossOptionIcon[i].spriteName 	= "GuildBossOption_" + (i+1);
				}else
				{
					childBossOptionIcon[i].spriteName 	= "GuildBossOption_" + (i+1) + "_grey";
				}
			}else
			{
				childBoss[i].SetActive(false);
			}
		}
		
		// Total HP ratio. The percent label is floored at 1: for example, 4 of 1000 HP is 0.4%,
		// which truncates to 0 and is shown as 1%.
		float _scale 						= (float)vo.battle.boss.HP / (float)vo.battle.boss.maxHP;
		sumBlood.sliderValue 				= _scale;
		sumBlood_num.text 					= Math.Max(0,vo.battle.boss.HP).ToString();
		sumBlood_percents.text 				= Mathf.Max(1,(int)(_scale*100)) + "%";

		UpdateDropBox(0);
		
		// The raid timer is shown only while time is left.
		if(vo.battle.boss.leftTime>0)
		{
			leftTime.gameObject.SetActive(true);
			leftTime.CountDownSecond = vo.battle.boss.leftTime;
		}else
		{
			leftTime.gameObject.SetActive(false);
		}
		
		// Hidden here and reactivated by BeginOptionAnim, which rewinds the options animation so
		// it plays from the start.
		childBossOption.SetActive(false);
		BeginOptionAnim();
	}

	//basic funcs.
	public void SetBattle(GuildBossBattle vo)
	{
		battleData = vo;

		// On a continued fight (flag 1) the options are already gone, so only a fresh start plays
		// the reverse options animation.
		if(vo.continueFlag!=1)
		{
			LeaveOptionAnim();
		}

		// The 0.8 s delay gives the options time to animate out. battleData must stay set until
		// then, because SetBattleDelay reads it.
		Invoke("SetBattleDelay",0.8f);
	}
	
	public void SetBattleDelay()
	{
		SetBattleData(battleData.battle);	
		
		Play();
		
		continueObj.SetActive(false);
		subBlood.SetActive(true);
		maskObject.gameObject.SetActive(false);
		
		difficultIcon.spriteName = "GuildBossOption_" + battleData.childId;

		btnSkip.gameObject.SetActive(false);
		// Drop boxes are evaluated against the boss's current HP fraction when the battle starts.
		UpdateDropBox(battleData.battle.boss.HP/(float)battleData.battle.boss.maxHP);
	}
	
	override public string GetFightingType()
	{
		return "PVE";
	}

	public void OnClickChildBoss(GameObject obj)
	{
		// Input is dropped while the options are leaving; the sound plays either way.
		if(actionHandler!=null && !isLeaving)
			actionHandler.handleAction("BeginFight", UIEventListener.Get(obj).parameter, null);
		SoundHelper.PlaySFX("SFX/Siege/Attack/Troops", 1);
	}
	
	public void ShowWinResult(GuildBossBattle battle)
	{
		// Restarts the reveal sequence from the first box; OpenDropBox skips boxes without items.
		giftBoxShowIndex = 0;
		OpenDropBox();
	}
	
	public void ShowDefeatedResult(GuildBossBattle battle)
	{
		if(actionHandler!=null)
			actionHandler.handleAction("LevelUpProcess",null,null);
		
		// Opens the continue dialog with a countdown from the battle's cool-down and the gem cost
		// of continuing.
		continueObj.SetActive(true);
		countDown.CountDownSecond = battle.continueCoolDown;
		continueCost.text = battle.continueCost.ToString();
	}
	
	public void OnContinue()
	{
		// With fewer gems than the cost, the payment flow opens and the continue dialog stays
		// visible so the player can try again.
		if(PlayerInfoProxy.Instance().GetResourceByName("gems") < battleData.continueCost)
		{
			PaymentProxy pp = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
			pp.Payouts(null);
			return;
		}
		
		continueObj.SetActive(false);
		
		if(actionHandler!=null)
			actionHandler.handleAction("ContinueFight", null, null);
	}
	
	public void OnGiveUp()
	{
		ReEnterBoss();
	}
	
	public void ReEnterBoss()
	{
		if(actionHandler!=null)
			actionHandler.handleAction("ReEnterBoss",null,null);
	}
	
	public void OnQuitBoss()
	{
		if(actionHandler!=null && !isLeaving)
			actionHandler.handleAction("QuitBoss",null,null);
	}
	
	//gift box view start*****************************************

	//滚动显示点出现
	public void UpdateDropBox(float scale)
	{
		// With no battle or no box data, every box parent is hidden.
		if(battleData == null || battleData.box == null)
		{
			for(int i=0;i<giftBox.Length;++i)
			{
				giftBox[i].transform.parent.gameObject.SetActive(false);
			}
			return;
		}

		// Boxes are right-aligned in the slots: with 3 slots and 2 boxes the offset is 1, so box 0
		// uses giftBox[1] and box 1 uses giftBox[2].
		int offsetIndex = Mathf.Max(0,giftBox.Length-(battleData.box==null?0:battleData.box.Length));
		
		if(battleData.box!=null)
		{
			for(int i=0;i<battleData.box.Length && i+offsetIndex<giftBox.Length;++i)
			{
				TweenScale ts = giftBox[i+offsetIndex].transform.parent.GetComponent<TweenScale>();
				TweenPosition tp = giftBox[i+offsetIndex].transform.parent.GetComponent<TweenPosition>();
				
				// A box shows once the remaining HP percent is at or below its progress and it has
				// items. For example, scale 0.4 gives 40, so a box at progress 50 shows and a box
				// at 30 stays hidden.
				ts.gameObject.SetActive(scale*100 <= battleData.box[i].progress && battleData.box[i].hasItems());
				ts.ResetToBegin();
				tp.ResetToBegin();
			}
		}
	}

	//开始播放当前掉落宝箱
	public void OpenDropBox()
	{
		int offsetIndex = Mathf.Max(0,giftBox.Length-(battleData.box==null?0:battleData.box.Length));
		
		// Loops only to skip boxes without items; the first box with items starts its reveal and
		// returns, so each call shows at most one box.
		while(battleData!=null && battleData.box!=null && giftBoxShowIndex < battleData.box.Length && giftBoxShowIndex + offsetIndex < giftBox.Length)
		{
			if(!battleData.box[giftBoxShowIndex].hasItems())
			{
				giftBoxShowIndex++;
				continue;
			}
			
			TweenScale ts = giftBox[offsetIndex+giftBoxShowIndex].transform.parent.GetComponent<TweenScale>();
			TweenPosition tp = giftBox[offsetIndex+giftBoxShowIndex].transform.parent.GetComponent<TweenPosition>();
			
			ts.ResetToBegin();
			tp.ResetToBegin();
			ts.Play(true);
			tp.Play(true);
			// A mask tap now goes to ShowDropBox, and the timer below does the same after 3 s;
			// ShowDropBox cancels the timer, so whichever comes first wins.
			maskObject.gameObject.SetActive(true);
			maskObject.functionName = "ShowDropBox";
			
			Invoke("ShowDropBox",3.0f);
			
			SoundHelper.PlaySFX("SFX/GuildRaid/Results", 1);
			
			return;
		}
		
		// Reached once every box has been shown or skipped; the sub bar hides and the stat step
		// sends LevelUpProcess and re-enters the boss.
		maskObject.gameObject.SetActive(false);
		subBlood.SetActive(false);
		OpenStageStat();
	}

	//显示当前掉落宝箱的内容列表
	public void ShowDropBox()
	{
		// Cancels the timer in case a mask tap got here first, so the box is not shown twice.
		CancelInvoke("ShowDropBox");
		
		giftResultList.gameObject.SetActive(true);
		giftResultList.SetContent(battleData.box[giftBoxShowIndex].items, 1f, null);
		
		int offsetIndex = Mathf.Max(0,giftBox.Length-battleData.box.Length);
		
		// The opened box's slot is hidden before the index moves on to the next box.
		giftBox[offsetIndex+giftBoxShowIndex].transform.parent.gameObject.SetActive(false);
		
		giftBoxShowIndex++;
		
		// Same tap-or-timer pattern as OpenDropBox, now leading to CollectRewards, which loops
		// back to OpenDropBox for the next box.
		maskObject.functionName = "CollectRewards";
		Invoke("CollectRewards",3.0f);
	}
	
	public void CollectRewards()
	{
		// Stops the pending timer so a tap and the timer can't both collect.
		CancelInvoke("CollectRewards");
		
		giftResultList.gameObject.SetActive(false);
		OpenDropBox();
	}
	
	//gift box view end*******************************************
	
	public void Walk(){}
	public void EndOfWalk(){ReEnterBoss();}
	
	public void OnBattleEvent(string msg)
	{
		switch(msg)
		{
		// Victory and defeat both refresh the HP bars; every message, matched or not, then raises
		// "dropItem" on onViewEvent.
		case "OnVictory":UpdateBlood();break;
		case "OnDefeated":UpdateBlood();break;
		case "OnEndWalk":EndOfWalk();break;
		}

		onViewEvent("dropItem");
	}
	
	public void OnCloseDialog()
	{
	}
	
	public void BeginOptionAnim()
	{
		childBossOption.SetActive(true);
		
		// Speed 1 with Rewind plays the options animation forward from its start; LeaveOptionAnim
		// plays the same clip backward.
		GetComponent<Animation>()["GuildBossOptions"].speed = 1;
		GetComponent<Animation>().Rewind();
		GetComponent<Animation>().Play();
	}

	public void LeaveOptionAnim()
	{
		// Negative speed starting at the clip's length plays it in reverse from the end, so the
		// options leave along the path they entered.
		GetComponent<Animation>()["GuildBossOptions"].speed = -1;
		GetComponent<Animation>()["GuildBossOptions"].time  = GetComponent<Animation>()["GuildBossOptions"].length;
		GetComponent<Animation>().Play();
		
		isLeaving = true;
	}
	
	public void UpdateBlood()
	{
		// The child bar is the child's HP over the boss's max HP, and the total bar is the
		// battle's HP over its max. For example, HP 250 of 1000 reads 25%, and any HP above zero
		// shows at least 1%.
		childBlood.sliderValue 				= battleData.childHP/(float)battleData.battle.boss.maxHP;
		sumBlood.sliderValue 				= battleData.HP/(float)battleData.maxHP;
		childBlood_num.text					= battleData.childHP.ToString();
		sumBlood_num.text 					= battleData.HP.ToString();
		
		if(battleData.HP>0)
		{
			sumBlood_percents.text 				= Mathf.Max(1,(int)(sumBlood.sliderValue * 100)) + "%";
		}else
		{
			sumBlood_percents.text 				= "0%";
		}
		// The drop boxes follow the child bar's fraction, not the total.
		UpdateDropBox(childBlood.sliderValue);
	}
	
	public void OpenStageStat()
	{
		if(actionHandler!=null)
			actionHandler.handleAction("LevelUpProcess",null,null);
		
		ReEnterBoss();
	}
	
	public void ShowDrop(){}
	public void CloseStageStat(){}
	
	public void OnGuildChat()
	{
		MainContainer.DisableTouch(false, 0.5f);
		ApplicationFacade.Instance.SendNotification("show_chat_popup", true);

		// Once the timeout of 10 given to FPSDisplay.SetTimeout passes, a notification disables
		// global chat.
		FPSDisplay.SetTimeout
		(
			10,
			()=>
			{
				ApplicationFacade.Instance.SendNotification("action_disable_global_chat");
			}
		);
	}
	
	public void OnRaidStatus()
	{
		if(actionHandler!=null)
			actionHandler.handleAction("ViewStatus",null,null);
	}
	
	public void PlayItemAnim()
	{
		// Resets both animations, positions, icon visibility and screen offsets, so each call
		// starts from the same layout before it picks the next reward.
		currItemAnimType = -1;

		itemAnim1.gameObject.SetActive(false);
		itemAnim2.gameObject.SetActive(false);
		
		itemShowRoot1.gameObject.transform.localPosition = Vector3.zero;
		itemShowRoot2.gameObject.transform.localPosition = Vector3.zero;
		
		itemIcon1.gameObject.SetActive(true);
		itemTex1.gameObject.SetActive(false);
		ota_itemText1.gameObject.SetActive(false);
		
		var scale1 = itemAnim1.gameObject.GetComponent<ScreenAdapter>();
		scale1.adp_offset.x = 0;
		scale1.ReAdjust();
		var scale2 = itemAnim2.gameObject.GetComponent<ScreenAdapter>();
		scale2.adp_offset.x = 0;
		scale2.ReAdjust();
		
		// Branches run in priority order: exp/gold, ap, bp, fp, drop item. Each one zeroes what it
		// showed, so repeated calls step through the pending rewards. Exp and gold share one call
		// and are shown side by side at x offsets -150 and 150.
		if(expShow>0 || goldShow>0)
		{
			currItemAnimType = 1;
			
			itemAnim1.gameObject.SetActive(true);
			itemAnim1.Rewind();
			itemAnim1.Play();
			SoundHelper.PlaySFX("SFX/Quest/Appear/Experience", 1);
			itemCount1.text	= "+" + expShow;
			itemIcon1.spriteName = "common_icon_exp";
			itemIcon1.MakePixelPerfect();
			
			itemAnim2.gameObject.SetActive(true);
			itemAnim2.Rewind();
			itemAnim2.Play();
			SoundHelper.PlaySFX("SFX/Quest/Appear/Gold", 1);
			itemCount2.text	= "+" + goldShow;
			itemIcon2.spriteName = "common_icon_gold_b";
			itemIcon2.MakePixelPerfect();
			
			scale1.adp_offset.x = -150;
			scale1.ReAdjust();
			scale2.adp_offset.x = 150;
			scale2.ReAdjust();

			expShow				= 0;
			goldShow			= 0; 
		}else
		if(apShow>0)
		{
			itemAnim1.gameObject.SetActive(true);
			itemAnim1.Rewind();
			itemAnim1.Play();
			 SoundHelper.PlaySFX("SFX/Quest/Appear/Stamina", 1);
			
			currItemAnimType = 2;
			itemCount1.text	= "+" + apShow;
			itemIcon1.spriteName = "chrome_ap_icon_b";
			itemIcon1.MakePixelPerfect();
			apShow				= 0; 
		}else
		if(bpShow>0)
		{
			itemAnim1.gameObject.SetActive(true);
			itemAnim1.Rewind();
			itemAnim1.Play();
			SoundHelper.PlaySFX("SFX/Quest/Appear/Mana", 1);
			
			currItemAnimType = 3;
			itemCount1.text	= "+" + bpShow;
			itemIcon1.spriteName = "chrome_bp_icon_b";
			itemIcon1.MakePixelPerfect();
			bpShow				= 0; 
		}else
		if(fpShow>0)
		{
			itemAnim1.gameObject.SetActive(true);
			itemAnim1.Rewind();
			itemAnim1.Play();
			SoundHelper.PlaySFX("SFX/Quest/Appear/Charms", 1);
			
			currItemAnimType = 4;
			itemCount1.text	= "+" + fpShow;
			itemIcon1.spriteName = "common_icon_fp_b";
			itemIcon1.MakePixelPerfect();
			fpShow				= 0; 
		}else
		if(itemShow != null)
		{
			itemAnim1.gameObject.SetActive(true);
			itemAnim1.Rewind();
			itemAnim1.Play();
			PlayItemSound(itemShow.subtype);

			currItemAnimType = 5;
			itemCount1.text	= "+" + itemShow.count;
			itemIcon1.gameObject.SetActive(false);
			// OTA items load their icon through the misc resource loader; other items use a
			// texture path.
			if (ResourcePathConfig.IsOTAItem(itemShow.subtype))
			{
				ota_itemText1.SetMiscRes(itemShow.fix_icon, false, AssetPoolId.DEFAULT, true, null);
				ota_itemText1.gameObject.SetActive(true);
			}
			else
			{
				itemTex1.setTexturePath(itemShow.fix_icon, false);
				itemTex1.gameObject.SetActive(true);
			}
			itemShow			= null;
		}else
			//last item control branch.
		{
			// With no reward left, the owner is told the sequence has ended.
			onViewEvent("EndItemAnim");
		}
	}

	public void OnDropItemAnimEnd()
	{
		// Invoke with a zero delay runs BeginItemDropTween later instead of inside this call.
		Invoke("BeginItemDropTween",0.0f);
	}
	
	public static void PlayItemSound(int itemid)
	{
		string soundPath = string.Empty;
		
		// Maps a drop item subtype to its collect sound; 15 and 16 share the scroll sound.
		switch (itemid)
		{
		case 8:
			soundPath = "SFX/Quest/Collect/Gold";
			break;
		case 4:
			soundPath = "SFX/Quest/Collect/Charms";
			break;
		case 1:
			soundPath = "SFX/Quest/Collect/Mana";
			break;
		case 2:
			soundPath = "SFX/Quest/Collect/Stamina";
			break;
		case 15:
		case 16:
			soundPath = "SFX/Quest/Appear/Scroll";
			break;
		}
		
		SoundHelper.PlaySFX(soundPath, 1);
	}

	public void BeginItemDropTween()
	{
		string endNode 		= string.Empty;
		string flyMethod 	= string.Empty;
		TweenScale scale 	= null;
		string scaleName 	= string.Empty;
		
		// Type 1 flies the exp icon and spins the gold one, ending in BeginGoldFlyAnim. Types 2
		// and 3 only fly to their tagged targets. Types 4 and 5 only spin, ending in
		// EndItemDropTween. -1 or any other value starts no tween.
		switch(currItemAnimType)
		{
			case 1:
			endNode 	= "anim_target_exp";
			flyMethod 	= "EndExpFlyAnim";
			scaleName 	= "spin2";
			break;
			case 2:
			endNode 	= "anim_target_ap";
			flyMethod 	= "EndAPBPFlyAnim";
			break;
			case 3:
			endNode 	= "anim_target_bp";
			flyMethod 	= "EndAPBPFlyAnim";
			break;
			case 4:
			case 5:
			scaleName 	= "spin1";
			break;
		}
		
		
		if(!string.IsNullOrEmpty(endNode))
		{
			// If no object carries the tag, the fly step is skipped and only the spin, if any,
			// runs.
			GameObject go = GameObject.FindGameObjectWithTag(endNode);
			if(go != null)
			{
				// The target's bounds are measured relative to the item root's parent, so the
				// tween position is in the root's local space.
				Bounds b		 			= NGUIMath.CalculateRelativeWidgetBounds(itemShowRoot1.transform.parent,go.transform);
				Vector3 targetPos 			= b.center;
				targetPos.z 				= -10.0f;
				
				TweenPosition tweenPos 		= TweenPosition.Begin(itemShowRoot1.gameObject,0.2f,targetPos);
				tweenPos.eventReceiver		= this.gameObject;
				tweenPos.callWhenFinished 	= flyMethod;
				tweenPos.Play(true);
			}
		}

		switch(scaleName)
		{
			case "spin1":
			// PingPongOnce scales x to 0.1 and back once, which gives a flip; the finish callback
			// is sent to this object by method name.
			scale 						= TweenScale.Begin(itemShowRoot1,0.1f,new Vector3(0.1f, 1, 1));
			scale.style 				= UITweener.Style.PingPongOnce;
			scale.callWhenFinished 		= "EndItemDropTween";
			scale.eventReceiver			= this.gameObject;
			scale.Play(true);
			break;
			case "spin2":
			scale 						= TweenScale.Begin(itemShowRoot2,0.1f,new Vector3(0.1f, 1, 1));
			scale.style 				= UITweener.Style.PingPongOnce;
			scale.callWhenFinished 		= "BeginGoldFlyAnim";
			scale.eventReceiver			= this.gameObject;
			scale.Play(true);
			break;
		}
	}

	public void EndItemDropTween()
	{
		itemAnim1.gameObject.SetActive(false);
		itemAnim2.gameObject.SetActive(false);
			
		// After 0.3 s the next pending reward is played, which continues the loop until
		// PlayItemAnim finds none.
		Invoke("PlayItemAnim",0.3f);
	}
	
	//mono can call this func. to hide anim display.
	public void HideItemAnim()
	{
		itemAnim1.gameObject.SetActive(false);
		itemAnim2.gameObject.SetActive(false);
	}

	public void SetItem(string itemName, int count, RewardBaseVO dropItem = null)
	{
		// Names are compared in lower case, so "AP" and "ap" both match; each call overwrites the
		// earlier pending value of that kind.
		switch (itemName.ToLower())
		{
			case "ap":
				apShow = count;
				break;
			case "bp":
				bpShow = count;
				break;
			case "friendpoint":
				fpShow = count;
				break;
			case "dropitem":
				itemShow = dropItem;
				break;
		}
	}
	
}
