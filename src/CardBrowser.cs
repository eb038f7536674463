/*
 * A card detail popup: SetContent puts a card's art, stats, combo icons, foil bonus, VIP retry
 * panel and lock state on screen, and can animate the popup in from the last touched point. While
 * the animation runs, the static IsInAnimation flag and MainContainer.DisableTouch block input.
 * The tween's finish callback OnAnimationEnd clears that flag, which lets BeginCorutineAnim slide
 * the combo slots in. Card clicks are ignored until comboFlyEnd is set, and a background click
 * closes the popup only after cancelAble is set. Other views get the outcome through notifications
 * on ApplicationFacade and the eventHandler callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


using PrideRo;

public class CardBrowser:MonoBehaviour
{
	public delegate void CardClickEvent(DeckItemVO card);

	public event CardClickEvent cardClickHandler;
	/// <summary>
	/// Raised by OnComboCardClick with the combo card's id wrapped in SimpleEventArgs, and only
	/// while no animation is running.
	/// </summary>
	public event EventHandler<SimpleEventArgs> comboCardClickHandler;

	public UITexture bgBlack;

	public GameObject animNode;
	/// <summary>
	/// Created in Awake with the node's resting position and scale as targets; BeginCorutineAnim
	/// sets only the from values and replays them.
	/// </summary>
	private TweenPosition animPositionTween;
	private TweenScale animScaleTween;

	/// <summary>
	/// Only one of the two card views is active at a time: resType 0 uses card and resType 1 uses
	/// card_ml.
	/// </summary>
	private CardMultiLayer card_ml;
	public	CardMultiLayer	cardPrefab_ml;
	private CardSimple card;
	public	CardSimple		cardPrefab;
	public GameObject go_leftPanel;
	
	public UILabel lb_name;
	public UILabel lb_rare;
	public UILabel lb_lv;
	public UILabel lb_maxLv;
	public UILabel lb_character;
	public UILabel lb_hp;
	public UILabel lb_atk;
	public UILabel lb_cost;
	public UILabel lb_tip;
	public UILabel lb_tip_single;

	public UILabel lb_speed;
	public GameObject[] speedLevel;
	public UILabel lb_skill_desc;
	public UILabel lb_skill_name;
	public UIDraggablePanel scoll_skill;
	
	public GameObject bonusGroup;
	public UILabel lb_foilBonus;
	public UILabel lb_hpBonus;
	public UILabel lb_atkBonus;
	
	public UISprite superStar;
	
	public GameObject[] stars;
	public GameObject[] evolveLevel;
	
	public List<OTA_UITexture> comboList;
	public List<UISprite> comboBgList;
	
	public EXT_UITexture bgPanel;
	public EXT_UITexture comboBar;
	public EXT_UITexture splitBar;
	public EXT_UITexture comboBG;

	public GameObject comboHighlight;

	public UITable comboCardList;

	public DeckItemVO data;

	public GameObject closeButton;
	public GameObject comboRing;
	public UIDraggablePanel dragPanel;

	/// <summary>
	/// Holds one slide-in tween per combo slot that existed in Awake; slots cloned later in
	/// UpdateComboIcons are not added, so the fly-in loop covers only those first slots.
	/// </summary>
	private List<TweenPosition> comboTweenList = new List<TweenPosition>();
	private bool bClosing = false;
	
	private Vector3 lastHitPositon = Vector3.zero;
	/// <summary>
	/// Id of the card whose combos were last built; UpdateComboIcons skips rebuilding while it
	/// matches, and OnDisable resets it to 0 so the next open rebuilds.
	/// </summary>
	private int lastCardId = 0;
	/// <summary>
	/// Collider z used once the animation is over: -200 when the FTE server is enabled, otherwise
	/// 0.
	/// </summary>
	private float DesiredBoxColliderZ;
	
	public static bool bCouldNotBeShown = false;
	/// <summary>
	/// Static, so other classes can test it; set by BeginAnimation and cleared by OnAnimationEnd or
	/// OnDisable, and BeginCorutineAnim polls it each frame.
	/// </summary>
	public static bool IsInAnimation = false;

	/// <summary>
	/// Called with the keys "animEnd", "comboCard" (with the clicked DeckItemVO) and
	/// "card_stats_fte".
	/// </summary>
	public Action<string, object> eventHandler;
	
	public UISprite lockStatusSprite;
	public CountDown unlockCountdown;
	
	public UIImageButton vipRetryButton;
	public UILabel vipRetryCount;
	public GameObject vipRetryPanel;
	
	void Awake()
	{
		Shader shader=Shader.Find("Unlit/Transparent Colored");
		bgBlack.material=new Material(shader);

		// Dims the backdrop to an alpha of 219/255, about 86 percent.
		bgBlack.color=new Color(0,0,0,219.0f/255.0f);

		// Begin starts the tweens right away, so they are disabled at once and later driven by
		// ResetToBegin and Play.
		animPositionTween=TweenPosition.Begin(animNode,0.2f, animNode.transform.localPosition);
		animScaleTween=TweenScale.Begin(animNode,0.2f, animNode.transform.localScale);
		animPositionTween.enabled=false;
		animScaleTween.enabled=false;
				
		card=Instantiate(cardPrefab)	as CardSimple;
		card        .transform.parent       =go_leftPanel.transform;
		card		.transform.localPosition=new Vector3(0f,0f,-1f);
		card		.transform.localScale   =new Vector3(1f,1f,1f);
		card.GetComponentInChildren<UIClicker>().singleClickHandler += this.OnCardClick;
		
		card_ml = Instantiate(cardPrefab_ml) as CardMultiLayer;
		card_ml        .transform.parent       = go_leftPanel.transform;
		card_ml		.transform.localPosition = new Vector3(0f, 0f, -1f);
		card_ml		.transform.localScale   = new Vector3(1f, 1f, 1f);
		card_ml.GetComponentInChildren<UIClicker>().singleClickHandler += this.OnCardClick;

		UIEventListener.Get(vipRetryButton.gameObject).onClick = onRetryClick;
		UIEventListener.Get(closeButton).onClick = onClose;
		
		// Each slot's parent object gets a tween from 1000 units to the right back to its layout
		// position, lasting 0.3 seconds.
		foreach (OTA_UITexture ota_texture in comboList)
		{
			GameObject go = ota_texture.gameObject.transform.parent.gameObject;
			Vector3 originalPos = go.transform.localPosition;
			TweenPosition tw = go.AddComponent<TweenPosition>();
			tw.enabled = false;
			tw.from = originalPos + new Vector3(1000, 0, 0);
			tw.to = originalPos;
			tw.duration = 0.3f;
			comboTweenList.Add(tw);
		}
	}
	
	void OnEnable()
	{
		bgPanel.setTexturePath("UI/cardProfile_bg", false);
		comboBar.setTexturePath("UI/combo_bar", false);
		splitBar.setTexturePath("UI/cardProfile_split", false);
		comboBG.setTexturePath("UI/combo_bg", false);
		
		// data is still set when the popup is reopened without a new SetContent, so the stats
		// coroutine is restarted here.
		if (data != null)
		{
			StartCoroutine("Card_Stats_FTE");
		}
		// In lock-toggle mode the popup is shifted with a -65 offset and shrunk to 85 percent.
		if (CardBrowserMediator.canToogleLockCard && FTEProxy.IsStageComplete( 0 ))
		{
			ScreenAdapter screenAdater = gameObject.GetComponent<ScreenAdapter>();
			screenAdater.adp_offset.x = -65;
			gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		}
	}
	
	/// <summary>
	/// Undoes everything an interrupted animation leaves behind, because StopAllCoroutines below
	/// ends BeginCorutineAnim before OnAnimationEnd can run.
	/// </summary>
	private void OnDisable()
	{
		IsInAnimation = false;
		lastCardId = 0;
		
		MainContainer.DisableTouch(false);
		
		TextureHelper.UnloadTexture(bgPanel);
		TextureHelper.UnloadTexture(comboBar);
		TextureHelper.UnloadTexture(splitBar);
		TextureHelper.UnloadTexture(comboBG);
		
		// Snaps every combo slot to its final position so the layout is not left part-way.
		foreach (TweenPosition tw in comboTweenList)
		{
			tw.JumpTo(1);
		}
		
		StopAllCoroutines();
	}
	
	void onRetryClick(GameObject go)
	{		
		ApplicationFacade.Instance.SendNotification("gachaVipRetry",data);
	}

	void onClose(GameObject go)
	{
		ApplicationFacade.Instance.SendNotification("card_browser_back");
		
		// Clearing isSingleGacha keeps the retry panel from showing when the next card is opened.
		GachaProxy gachaProxy = (GachaProxy)ApplicationFacade.Instance.RetrieveProxy("GachaProxy");
		gachaProxy.isSingleGacha = false;
	}

	private List<ComboItemVO> comboVOList;
	
	public UILabel comboName;
	public UILabel comboDesc;
	
	public GameObject comboDetail;
	public OTA_UITexture comboIcon;

	public Card[] comboCards;
	
	private int comboCount = 0;

	private bool comboFlyEnd;

	// 初始化COMBO的UI，大部分是重用已有的一套。
	private void UpdateComboIcons(DeckItemVO vo)
	{
		if (lastCardId == vo.id)
		{
			return;//如果卡片是一样的，其combo没有理由改变。
		}

		lastCardId = vo.id;

		// The combo list is looked up by baseId, while the cache check above uses id.
		comboVOList = DeckProxy.GetComboListByCardID(vo.baseId, false);
		comboCount = 0;

		dragPanel.DisableSpring();

		// Scrolling is enabled only when there are more than 6 combos; for example 7 combos scroll
		// and 6 do not.
		dragPanel.enabled = comboVOList != null && comboVOList.Count > 6;
		
		// Moves the drag panel back to x 0 and resets the clip x to -17, so each card starts
		// scrolled to the left.
		Vector3 pos = dragPanel.transform.localPosition;
		pos.x = 0;
		dragPanel.transform.localPosition = pos;

		UIPanel panel = dragPanel.GetComponent<UIPanel>();
		Vector4 v = panel.clipRange;
		v.x = -17;
		panel.clipRange = v;
		
		// Grows the slot pool by cloning the first slot until it matches the combo count; for
		// example, with 6 slots and 8 combos, i 6 and 7 are placed at x 728 and 840. Clones are
		// kept and reused for later cards.
		for (int i = comboList.Count; comboVOList != null && i < comboVOList.Count; i++)
		{
			Transform trans = Instantiate(comboList[0].transform.parent) as Transform;
			comboList.Add(trans.Find("icon").GetComponent<OTA_UITexture>());
			comboBgList.Add(trans.Find("bg").GetComponent<UISprite>());
			trans.GetComponent<TweenPosition>().enabled = false;
			trans.parent = comboList[0].transform.parent.parent;
			trans.localPosition = new Vector3(56 + 112 * i, 0, 0);
			trans.localScale = Vector3.one;
		}
		
		// Every slot is hidden first, so the loop below leaves only as many slots visible as this
		// card has combos.
		foreach (OTA_UITexture ota_texture in comboList)
		{
			ota_texture.gameObject.transform.parent.gameObject.SetActive(false);
		}
		
		if (comboVOList != null)
		{
			int index = 0;
			foreach (ComboItemVO combo in comboVOList)
			{
				if (index >= comboList.Count)
				{
					break;
				}
				comboList[index].gameObject.transform.parent.gameObject.SetActive(true);
				comboList[index].SetComboIcon(combo.skill.ToString());

				// The combo travels with its slot as the listener parameter, and ShowComboDetail
				// reads it back from there.
				UIEventListener.Get(comboList[index].gameObject.transform.parent.gameObject).parameter = combo;
				UIEventListener.Get(comboList[index].gameObject.transform.parent.gameObject).onClick = ShowComboDetail;

				// A combo that lists a single card gets the alternate background.
				bool expire = combo.cards.Count == 1;
				comboBgList[index].spriteName = expire ? "comboIcon_bg2" : "comboIcon_bg";
				
				index++;
			}
			// comboCount drives which slots the fly-in shows and whether the stats coroutine fires
			// its event.
			comboCount = comboVOList.Count;
		}
	}
	
	private void UpdateRightPanel(DeckItemVO vo)
	{
		PrideRo.Utils.SetLabel(lb_name, DataStr.getString("card.name." + vo.id));
		PrideRo.Utils.SetLabel(lb_lv, DataStr.getString("common.card.lv", vo.level));
		PrideRo.Utils.SetLabel(lb_maxLv, DataStr.getString("common.card.maxlv", vo.maxLevel));
		PrideRo.Utils.SetLabel(lb_rare, DataStr.getString("card.rare." + vo.star));
		
		PrideRo.Utils.SetLabel(lb_skill_desc,DataStr.getString("skill.desc." + vo.skillId));	
		PrideRo.Utils.SetLabel(lb_skill_name, DataStr.getString("skill.name." + vo.skillId));			

		PrideRo.Utils.SetLabel(lb_hp, vo.HP);
		PrideRo.Utils.SetLabel(lb_atk, vo.ATK);
		PrideRo.Utils.SetLabel(lb_cost, vo.cost);

		PrideRo.Utils.SetLabel(lb_speed,vo.GetSpeedDesc());

		scoll_skill.ResetPosition();
		
		// Shows the first N markers; for example a star of 3 turns on stars 0 to 2 and hides the
		// rest.
		for(int i=0;i<speedLevel.Length;++i)
		{
			speedLevel[i].SetActive(i<vo.speedlv);
		}
		for(int i=0;i<stars.Length;++i)
		{
			stars[i].SetActive(i<vo.star);
		}

		// Assumes at least 4 entries in evolveLevel. With evolveLevel 1 and maxEvolveLevel 3, slot
		// 0 is filled, slots 1 and 2 show the empty sprite, and slot 3 is hidden.
		for (int i = 0; i < 4; ++i)
		{
			UISprite star = evolveLevel[i].GetComponent<UISprite>();
			if(star != null)
			{
				star.spriteName=i < vo.evolveLevel?"card_border_ev":"card_border_ev_bg";
				star.gameObject.SetActive(i < vo.maxEvolveLevel);
			}
		}
		
		UpdateComboIcons(vo);
	}

	private void SwitchFoilSideBar()
	{
		if (data == null)
		{
			return;
		}
		PlayerInfoProxy infoP = (PlayerInfoProxy) ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy");
		GDS_CardVO card = GDSProxy.Instance.gds_GetCard(data.id);

		// Both foil buttons are hidden when the card cannot be foiled or the player is below level
		// 15. Otherwise only the button for the opposite state is shown: a foil card shows the
		// standard button.
		if (card.canFoil == 0 || infoP.data.level < 15)
		{
			ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "card_browser_foil");
			ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "card_browser_standard");
		}
		else
		{
			ApplicationFacade.Instance.SendNotification(data.IsFoil ? "hideSideToolBarByTag" : "showSideToolBarByTag", "card_browser_foil");
			ApplicationFacade.Instance.SendNotification(data.IsFoil ? "showSideToolBarByTag" : "hideSideToolBarByTag", "card_browser_standard");
		}
	}
	
	public void SetContent(DeckItemVO vo, bool bAnim)
	{
		data = vo;
		
		if (vo != null)
		{
			// A resType other than 0 or 1 hides both views but still calls card_ml.SetContent.
			card.gameObject.SetActive(vo.resType == 0);
			card_ml.gameObject.SetActive(vo.resType == 1);
			if (vo.resType == 0)
			{
				card.SetContent(vo);
			}
			else
			{
				card_ml.SetContent(vo);
			}
			UpdateRightPanel(vo);
			PlayCardSound(vo);
			
			GachaProxy gachaProxy = (GachaProxy)ApplicationFacade.Instance.RetrieveProxy("GachaProxy");
			// The retry panel shows only for the card just drawn in a single gacha that can be
			// retried, and only after FTE stage 0; the button is enabled only while VIP seconds
			// remain.
			if(gachaProxy.gachaCanRetry&&gachaProxy.isSingleGacha&&gachaProxy.lastGachaId==vo.id&&FTEProxy.IsStageComplete(0))
			{
				vipRetryPanel.SetActive(true);
				vipRetryCount.text=string.Format(DataStr.getString("vip.gacha.text.cardTimes"),gachaProxy.gachaRetryCount);
				if(PlayerInfoProxy.GetPlayerInfo().VIPLeftSecs>0)
				{
					vipRetryButton.isEnabled=true;
				}
				else
				{
					vipRetryButton.isEnabled=false;
				}
			}
			else
			{
				vipRetryPanel.SetActive(false);
			}
		}
		// Runs even when vo is null, so a null vo hides the bonus group while the panel keeps its
		// old values.
		bonusGroup.SetActive(vo != null && vo.foilBonus != 0);
		if (vo != null && vo.foilBonus != 0)
		{
			lb_foilBonus.text = DataStr.getString("foil.foil.name") + " +" + vo.foilBonus + "%";
			lb_hpBonus.text = "+(" + vo.foilExtraHP + ")";
			lb_atkBonus.text = "+(" + vo.foilExtraATK + ")";
		}

		// Closing the detail also puts the card colliders back, since ShowComboDetail turns them
		// off.
		CloseComboDetail();

		if (DServerConnection.enableFTEServer)
		{
			DesiredBoxColliderZ = -200f;
		}
		else
		{
			DesiredBoxColliderZ = 0;
		}

		// cancelAble stays false until the animation path or Card_Stats_FTE sets it, so a
		// background click cannot close the popup during the opening.
		cancelAble = false;
		if (bAnim)
		{
			comboFlyEnd = false;
			// The popup grows out of the object hit by the last UI touch, so this path relies on
			// UICamera.lastHit being set.
			BeginAnimation(UICamera.lastHit.transform);
		}
		else
		{
			comboFlyEnd = true;
			StartCoroutine("Card_Stats_FTE");
		}
		
		lockStatusSprite.enabled = false;
		unlockCountdown.gameObject.SetActive(false);
		if (CardBrowserMediator.canToogleLockCard && FTEProxy.IsStageComplete(0))
		{
			// RefreshLockButton calls SwitchFoilSideBar itself, so both branches update the foil
			// buttons.
			RefreshLockButton();
		}
		else
		{
			SwitchFoilSideBar();
		}
	}
	
	public void RefreshLockButton()
	{
		lockStatusSprite.enabled = false;
		unlockCountdown.gameObject.SetActive(false);
		if (data != null)
		{
			SwitchFoilSideBar();
			// Only cards with a positive gid that are not MirrorDeckItemVO get lock states; all
			// others have the lock button disabled and grayed.
			if (data.gid > 0 && !(data is MirrorDeckItemVO)) 
			{
				if (data.IsUnlocking)
				{
					lockStatusSprite.enabled = true;
					unlockCountdown.gameObject.SetActive(true);
					unlockCountdown.localizationKey = "Unlock.Time";
					// Remaining time is the unlock countdown minus the time since fixed_time; for
					// example, 600 with fixed_time 100 and a realtime of 250 leaves 450.
					unlockCountdown.CountDownSecond = data.unlock_countdown - (Time.realtimeSinceStartup - data.fixed_time);
					ApplicationFacade.Instance.SendNotification("update_side_tool_bar_sprite",
					                                            new SideButtonDataVO("card_lock",
					                                                                 "UnlockInventory",
					                                                                 "card.status.locking",
					                                                                 string.Empty));
				}
				else if (data.IsLocked)
				{
					lockStatusSprite.enabled = true;				
					ApplicationFacade.Instance.SendNotification("update_side_tool_bar_sprite",
					                                            new SideButtonDataVO("card_lock",
					                                                                 "UnlockInventory",
					                                                                 "card.status.unlock",
					                                                                 string.Empty));
				}
				else
				{			
					ApplicationFacade.Instance.SendNotification("update_side_tool_bar_sprite",
					                                            new SideButtonDataVO("card_lock",
					                                                                 "card_lock",
					                                                                 "card.status.lock",
					                                                                 string.Empty));
				}
				
			}
			else
			{
				ApplicationFacade.Instance.SendNotification("enable_side_bar", new SideButtonActionVO("card_lock", false));
				ApplicationFacade.Instance.SendNotification("set_side_bar_gray", new SideButtonGrayVO("card_lock", true));
			}
		}
	}
	
	private void OnUnlockCountdown()
	{
		RefreshLockButton();
	}
	
	/// <summary>
	/// Clears the current touches and moves the collider centre to z -200 while animating, or back
	/// to DesiredBoxColliderZ afterwards.
	/// </summary>
	private void SetProtectionColliderForAnimation(bool bTop)
	{
		// Clicks for CardBrowser should be blocked while animating.
		for (int i = 0; i < Input.touchCount; ++i)
		{
			UICamera.RemoveTouch(i);
		}

		float topOrBottom = bTop ? -200f : DesiredBoxColliderZ;
		BoxCollider boxColl = gameObject.GetComponent<BoxCollider>();
		if (boxColl != null)
		{
			Vector3 center = boxColl.center;
			center.z = topOrBottom;
			boxColl.center = center;
		}
	}
	
	/// <summary>
	/// Stores the world position of trans as the start point of the grow-in tween.
	/// </summary>
	public void BeginAnimation(Transform trans)
	{
		dragPanel.enabled = false;
		IsInAnimation = true;
		MainContainer.DisableTouch(true);
		lastHitPositon = trans.position;
		SetProtectionColliderForAnimation(true);
		StartCoroutine(BeginCorutineAnim());
	}
	
	/// <summary>
	/// Run by the position tween's finish callback; clearing IsInAnimation lets BeginCorutineAnim
	/// move on to the combo fly-in.
	/// </summary>
	public void OnAnimationEnd()
	{
		IsInAnimation = false;
		MainContainer.DisableTouch(false);
		SetProtectionColliderForAnimation(false);
		if (eventHandler != null)
		{
			eventHandler("animEnd", null);
		}
		StartCoroutine("Card_Stats_FTE");
	}

	public void BeforeCloseSelf()
	{
		bClosing = true;
	}

	public void CloseSelf()
	{
		if (bClosing)
		{
			bClosing = false;
		}
	}

	public void OnCardClick (object obj, EventArgs arg)
	{
		// While FTE stage 6 is in progress and not yet complete, card clicks are ignored.
		if (FTEMediator.bIsInFTEScreen && FTEProxy.curStageID == "6" && !FTEProxy.IsStageComplete(6))
		{
			return;
		}
		// The click is forwarded only once the popup has settled: no animation running and the
		// combos have flown in.
		if (data != null && !IsInAnimation && comboFlyEnd)
		{
			cardClickHandler(data);
		}
	}
	
	public void OnComboCardClick(int cardId)
	{
		if (comboCardClickHandler != null && !IsInAnimation)
		{
			comboCardClickHandler(this, new SimpleEventArgs(cardId));
		}
	}
	
	public Transform combotopleft;
	public Transform combobottomright;
	public Transform detailtopleft;
	public Transform detailbottomright;
	public Transform skilltopleft;
	public Transform skillbottomright;
	public Transform combodetailtopleft;
	public Transform combodetailbottomright;

	public void ShowComboDetail(GameObject obj)
	{
		// Stopping Card_Stats_FTE here and setting cancelAble means a later background click can
		// close the popup without waiting.
		StopCoroutine("Card_Stats_FTE");
		cancelAble = true;
		// During FTE stage 6 only the first combo slot opens the detail.
		if (FTEMediator.bIsInFTEScreen && FTEProxy.curStageID == "6" && !FTEProxy.IsStageComplete(6)
		    && obj != comboList[0].transform.parent.gameObject)
		{
			return;
		}
		ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_command_card_stats_combo");

		ComboItemVO combo = UIEventListener.Get(obj).parameter as ComboItemVO;		
		
		comboDetail.SetActive(true);
		
		comboName.text = DataStr.getString("skill.name." + combo.skill);
		comboDesc.text = DataStr.getString("skill.effect." + combo.skill);
		// With one deck item or fewer the single-card tip replaces the normal tip.
		bool expire = combo.deckItems.Count <= 1;//card is unlocked dont have other buddy
		
		lb_tip.gameObject.SetActive(!expire);
		lb_tip_single.gameObject.SetActive(expire);

		// Fills at most 4 combo cards, so comboCards needs at least 4 entries; each card carries
		// its DeckItemVO for ClickComboCard.
		for (int i = 0; i < 4; ++i)
		{
			comboCards[i].gameObject.SetActive(i < combo.deckItems.Count);
			if (i < combo.deckItems.Count)
			{
				comboCards[i].setSmallCardId(combo.deckItems[i].id, true, combo.deckItems[i].IsFoil);
				UIEventListener.Get(comboCards[i].gameObject).parameter = combo.deckItems[i];
				UIEventListener.Get(comboCards[i].gameObject).onClick = ClickComboCard;
			}
		}

		// The card colliders are turned off so clicks under the detail do not reach the card;
		// CloseComboDetail turns them back on.
		card.gameObject.collider.enabled = false;
		card_ml.gameObject.collider.enabled = false;
		comboIcon.SetComboIcon(combo.skill.ToString());
		
		comboCardList.Reposition();
		comboHighlight.SetActive(true);
		
		// Lines up the highlight with the clicked slot on the x axis.
		Vector3 pos = comboHighlight.transform.localPosition;
		pos.x = obj.transform.localPosition.x;
		comboHighlight.transform.localPosition = pos;
	}
	
	public void CloseComboDetail()
	{
		comboDetail.SetActive(false);
		comboHighlight.SetActive(false);

		card.gameObject.collider.enabled = true;
		card_ml.gameObject.collider.enabled = true;
		ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_command_card_lock");
	}
	
	public bool cancelAble = false;
	
	/// <summary>
	/// A background click closes the popup only outside lock-toggle mode and only once cancelAble
	/// is true.
	/// </summary>
	public void OnClick()
	{
		if (!CardBrowserMediator.canToogleLockCard || !FTEProxy.IsStageComplete(0))
		{
			if (cancelAble)
			{
				onClose(gameObject);
			}
		}
	}

	public void ClickComboCard(GameObject obj)
	{
		DeckItemVO card = obj.GetComponent<UIEventListener>().parameter as DeckItemVO;
		if (eventHandler != null)
		{
			eventHandler("comboCard", card);
		}
	}
	
	IEnumerator BeginCorutineAnim()
	{
		// Resets and hides every tracked combo slot before the popup grows in.
		foreach (TweenPosition tw in comboTweenList)
		{
			tw.ResetToBegin();
			tw.gameObject.SetActive(false);
		}
		
		animScaleTween.from=new Vector3(0.01f,0.01f,0.01f);
		animScaleTween.ResetToBegin();

		// Waits one frame so ScreenAdapter.ReAdjust and the coordinate conversion work on the
		// updated layout.
		yield return null;
		
		gameObject.GetComponent<ScreenAdapter>().ReAdjust();

		// Converts the touched point into the parent's local space so the position tween starts
		// where the touch was.
		Vector3 posFrom = animNode.transform.parent.worldToLocalMatrix.MultiplyPoint(lastHitPositon);
		
		animPositionTween.from=posFrom;

		animPositionTween.ResetToBegin();
		animPositionTween.eventReceiver=gameObject;
		animPositionTween.callWhenFinished="OnAnimationEnd";

		animPositionTween.Play(true);
		animScaleTween.Play(true);

		while(IsInAnimation)
		{
			yield return null;
		}

		int index = 0;
		// Slots appear one by one, 0.2 seconds apart, and only those below comboCount are shown;
		// with 3 combos and 6 tracked slots the loop still takes 6 steps, about 1.2 seconds.
		while (index < comboTweenList.Count)
		{
			comboTweenList[index].gameObject.SetActive(index < comboCount);
			comboTweenList[index].Play(true);
			if (comboVOList != null && index < comboVOList.Count)
			{
				comboList[index].SetComboIcon(comboVOList[index].skill.ToString());
			}
			index++;
			yield return new WaitForSeconds(0.2f);
		}
		// With no combos nothing else sets cancelAble on this path, so it is set here.
		if (comboCount == 0)
		{
			cancelAble = true;
		}
		comboFlyEnd = true;
		yield return new WaitForSeconds(0.1f);
		
		// Scrolling is enabled again after a short pause, under the same more-than-6 rule as
		// UpdateComboIcons.
		dragPanel.enabled = comboVOList != null && comboVOList.Count > 6;
	}
	
	public void PlayCardSound(DeckItemVO vo)
	{
		// The two ids checked here get their own sounds; apart from them, only multi-layer cards
		// of clan 2 play a sound.
		if (vo.id == 91005)
		{
			SoundHelper.PlaySFX("SFX/Card/Turkey", 1);
		}
		else if (vo.id == 91006)
		{
			SoundHelper.PlaySFX("SFX/Card/Reindeer", 1);
		}
		else if (vo.clan == 2 && vo.resType == 1)
		{
			SoundHelper.PlaySFX("SFX/Card/Druid", 1);
		}
	}
	

	/// <summary>
	/// Returns a screen rectangle as x, y, width and height for an FTE hole; unknown masks use the
	/// detail corners. Screen y grows upward, so the height is the top y minus the bottom y:
	/// corners at (100,500) and (300,420) give (100,500,200,80).
	/// </summary>
	public Vector4 FTEDetailRegion(string holemask)
	{
		Transform topleft = detailtopleft;
		Transform bottomright = detailbottomright;
		if (holemask == "fte_hole_stars")
		{
			topleft = detailtopleft;
			bottomright = detailbottomright;
		}
		else if (holemask == "fte_hole_combo")
		{
			topleft = combotopleft;
			bottomright = combobottomright;
		}
		else if (holemask == "fte_hole_skill")
		{
			topleft = skilltopleft;
			bottomright = skillbottomright;
		}
		else if (holemask == "fte_hole_combo_detail")
		{
			topleft = combodetailtopleft;
			bottomright = combodetailbottomright;
		}
		Vector3 screenpos1 = MainContainer._instance.mCamera.WorldToScreenPoint(topleft.position);
		Vector3 screenpos2 = MainContainer._instance.mCamera.WorldToScreenPoint(bottomright.position);
		int x = (int)screenpos1.x;
		int y = (int)(screenpos1.y);
		int width = (int)(screenpos2.x - screenpos1.x);
		int height = (int)(screenpos1.y - screenpos2.y);

		return new Vector4(x,y,width,height);
	}
	
	
	/// <summary>
	/// Gives the FTE system the first combo slot's root object for "fte_skill_combo1", and null for
	/// any other key.
	/// </summary>
	public GameObject pingFTEObjext(string pingStr)
	{
		if (pingStr == "fte_skill_combo1")
		{
			return comboList[0].transform.parent.gameObject;
		}
		return null;
	}
	
	//显示CARD的属性。
	private IEnumerator Card_Stats_FTE()
	{
		// Runs 0.3 seconds after the popup settles. The combo stats event fires only between FTE
		// stages 0 and 6 when combos exist and a listener is set, and cancelAble then follows
		// after a further FPSDisplay timeout of 400.
		yield return new WaitForSeconds(0.3f);

		if (FTEProxy.IsStageComplete(0) && !FTEProxy.IsStageComplete(6) && comboCount != 0 && eventHandler != null)
		{
			eventHandler("card_stats_fte", null);
			
			FPSDisplay.SetTimeout(400, delegate ()
			{
				cancelAble = true;
			});
		}
		else
		{
			cancelAble = true;
		}
	}
	
	/// <summary>
	/// With data cleared, OnEnable does not restart the stats coroutine on the next open.
	/// </summary>
	public void ResetData()
	{
		data = null;
	}
}
