using UnityEngine;
using System;
using PrivetorLab.Core;
using PrivetorLab;
using Fenverix.DealyEventSystem;
using Fenverix.Features;

public class HomePanelView : MonoBehaviour, IActionHandler {
	
	public UILabel userLevel;
	public GameObject userLevelObj;
	public UIPanel levelBall;
	public UILabel secretaryTips;
	public GameObject secretoryTipObj;

	public HomeFTE homeFTE;
	public GameObject bossAppeared;
	private bool bBossAppeared = false;

	public InboxTip inbox;
	public NumberTip numberTip;
	public NumberTip dailyQuestNumberTip;

	// level up
	public BeginnerHomeWidget bgwdtPrefab;
	public BeginnerHomeWidget bgwdt;
	
	public EXT_UITexture secretaryIcon;
	
	// system message
	public GameObject systemMsgNew;
	public SystemMessageCon msgConPrefab;
	public SystemMessageCon msgCon;
	
	// mini game
	public GameObject miniGame;
	public OTA_UITexture miniGameIcon;

	public GameObject BeginOfferRoot;
	public event EventHandler<EventArgs> bossClickHandler;
	public event EventHandler<EventArgs> playerInfoHandler;
	public event EventHandler<EventArgs> gameCenterHandler;
	
	public NumberTip numberTipPrefab;
	public GameObject PointParent;
	public Card LeadAvatar;
	public ButtonsChain ButtonsChainMenu;


	public ABP aBP;
	// FTE admiral card
	public FTECardRewardIntroView FTECardRewardIntroViewPrefab;
	public FTECardRewardIntroView FTECardRewardIntroViewObj;
	
	public EventCenterButton ecBtn;

	public UISprite bannerSp;

	public event EventHandler<EventArgs> firstShow = null;
	private static bool bIsFTECardRewardShowing = false;
	
	public GameObject giftBox;
	public GameObject monthlyCard;
	public GameObject monthlyCardEffect;
	public GameObject dailyReward;
	public GameObject dailyRewardOpen;
	public GameObject dailyRewardColse;
	public GameObject festivalActivity;
	public OTA_UITexture festivalActivityIcon;
	
	public UIGrid activityGrid;
	public GameObject Go_slotMachine;
	private OTA_UITexture ota_slotmachineIn;
	public GameObject miniGameActivity;
	public GameObject auctionActivity;
	public OTA_UITexture auctionActivityIcon;
	
	public GameObject VIPInfo;
	public UISprite VIPLVIcon;
	public UISprite VIPBorder;
	public UISlider VIPSlider;
	public UISprite VIPSliderSprite;
	public UILabel VIPLabel;

	public GameObject VIPFteShine;

	public AnniversaryGiftModule anniversaryGiftPrefab;
	[SerializeField]
	private HalloweenModule halloweenModulePrefab;
	[SerializeField] private NumberTip prayNumTip;
	Color vipActiveColor = new Color(249.0f / 255.0f, 208.0f / 255.0f, 1.0f / 255.0f);
	// main page layout
	Vector3 levelPos1 = new Vector3(-65, -48, -1);
	Vector3 levelPos2 = new Vector3(-33, -44, -1);

	AnniversaryGiftModule anniversaryGiftView;
	HalloweenModule halloweenModule;
	HomePanelSubPacker subPackView;

	public event Action OnViewSwitchIn;
	
	void Awake()
	{
		bgwdt = Instantiate(bgwdtPrefab) as BeginnerHomeWidget;
		bgwdt.name = "2_BeginnerOffer";
		bgwdt.transform.parent = BeginOfferRoot.transform;
		bgwdt.transform.localScale = Vector3.one;
		bgwdt.transform.localPosition = Vector3.zero;
		bgwdt.gameObject.SetActive(false);

		msgCon = Instantiate(msgConPrefab) as SystemMessageCon;
		msgCon.transform.parent = this.transform;
		msgCon.transform.localScale = Vector3.one;
		msgCon.transform.localPosition = new Vector3(0, 0, -20);
		msgCon.gameObject.SetActive(false);
		msgCon.actionHandler = this;

		ota_slotmachineIn = Go_slotMachine.transform.FindChild("Icon").GetComponent<OTA_UITexture>();
		VIPFteShine.SetActive(false);
		// the inbox button's responsor, which the prefab put on it: its mediator shows the unread count, a tap opens the inbox
		inbox.gameObject.AddComponent<InboxButtonResponsor>().TipsView = inbox;
	}
    void Start()
    {
        ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter",
                        new OpenModuleWithParameterVO("module_event_center", null));
		ShowSecretary(false);
		
		if (firstShow != null)
		{
			firstShow(this, new EventArgs());
		}
    }
	public void SetBossAppear(LoadInfoVO vo, PlayerInfo pInfo)
	{
		bossAppeared.gameObject.SetActive(false);
		bBossAppeared = false;
		if (vo != null && pInfo != null
		    && vo.bossList != null && vo.bossList.Length > 0 && !FTEProxy.IsStageComplete((int)STAGE.STAGE_0))
		{
			bBossAppeared = true;
			bossAppeared.gameObject.SetActive(true);
		}
	}
	
	void UpdateBossAppeared(bool bAppeared)
	{
		if (bAppeared)
		{
			bossAppeared.gameObject.SetActive(true);
		}
		else
		{
			bossAppeared.gameObject.SetActive(false);
		}
	}
	
    public void SetContext(LoadInfoVO vo)
    {
        UpdatePlayerInfo();
        giftBox.SetActive(vo.isShowTreasury);
		SetEventInfo(vo.eventInfo);
		if(vo.specialGift != null)
		{
			FPSDisplay.SetTimeout(1000, ()=> {
                SetSpecialGift(vo.specialGift.countDown);
                return;
            });
		}
		EnableHalloween(vo.halloweenEvent);
		ShowPrayNumTip(vo.prayBeInvited);
		SetSubPack(vo.subPack);
	}

	public void OnGiftBoxClicked(GameObject go)
	{
		SoundHelper.PlaySFX("UI/Sidebar/Left/Tap");
		GiftBoxProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy") as GiftBoxProxy;
		proxy.GetGiftBox();
	}

	public void OnMonthlyCardClicked(GameObject go)
	{
		ApplicationFacade.Instance.SendNotification("module_monthly_card");
	}

	public void OnDailyRewardClicked(GameObject go)
	{
		ApplicationFacade.Instance.SendNotification("module_daily_reward");
	}

	public void OnFestivalActivityClicked(GameObject go)
	{
		ApplicationFacade.Instance.SendNotification("sideBarClick", "open_festivalgame");
	}

	public void OnSlotMachineClick(GameObject go)
	{
		ApplicationFacade.Instance.SendNotification("module_slotmachine");
	}
	
	public void OnMiniGameActivityClicked(GameObject go)
	{
		HomeProxy hp = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
		if(hp.loadInfoVO != null && hp.loadInfoVO.miniGame != null)
		{
			MiniGameProxy.miniGameID = hp.loadInfoVO.miniGame.id;
			MiniGameProxy proxy = ApplicationFacade.Instance.RetrieveProxy("MiniGameProxy") as MiniGameProxy;
			proxy.GetMiniGame();
		}	
	}
	
	public void OnAuctionClick(GameObject go)
	{
		ApplicationFacade.Instance.SendNotification("module_auction");
	}
	
    public void UpdatePlayerInfo()
    {
        PlayerInfo pInfo = PlayerInfoProxy.GetPlayerInfo();

        userLevel.text = pInfo.level.ToString();
        Vector4 vec = levelBall.clipRange;
        vec.w = PlayerInfoProxy.Instance().GetExpBarScale() * 160;
		if (vec.w < 1)
		{
			vec.w = 1;
		}
        levelBall.clipRange = vec;
        if (pInfo.leaderCard != null)
        {
            LeadAvatar.setSmallCardId(pInfo.leaderCard.imgID, false, pInfo.leaderCard.IsFoil);
        }

        secretaryIcon.setTexturePath("FTE/head_" + PlayerInfoProxy.GetPlayerInfo().clan, false);

        if (ApplicationVO.IsFeatureOn(Feature.TITLE_VIP))
        {
            VIPInfo.SetActive(true);
            this.VIPLVIcon.spriteName = pInfo.VIPLV >= 10 ? "vip_lv_" + pInfo.VIPLV : "vip_lv_0" + pInfo.VIPLV;

            if(pInfo.VIPEXPOfLV != 0)
            {
                VIPSlider.sliderValue = (pInfo.VIPEXP_RAW - pInfo.VIPEXPOfCurrentLV) * 1f / (pInfo.VIPEXPOfLV - pInfo.VIPEXPOfCurrentLV);
                VIPLabel.text = VIPMainPage.Get1FactionFloatString(VIPSlider.sliderValue * 100) + "%";
            }
            else if(pInfo.VIPEXP_RAW > 0 && pInfo.VIPLV > 0)
            {
                VIPSlider.sliderValue = 1;
                VIPLabel.text = "100%";
            }
            else
            {
                VIPSlider.sliderValue = 0;
                VIPLabel.text = "0%";
            }
            
            if(pInfo.VIPLV == 0)
            {
                this.VIPBorder.gameObject.SetActive(false);
                this.VIPLVIcon.spriteName = "vip_lv_00";
            }
            else if(pInfo.VIPLeftSecs > 0 && pInfo.VIPLV > 0)
            {
                this.VIPBorder.gameObject.SetActive(true);

                if(pInfo.VIPLV >= 1 && pInfo.VIPLV <= 3)
                {                    
                    VIPBorder.spriteName = "vip_avatar_border_cu";
                }
                else if(pInfo.VIPLV >= 4 && pInfo.VIPLV <= 6)
                {
                    VIPBorder.spriteName = "vip_avatar_border_silver";
                }
                else if(pInfo.VIPLV >= 7 && pInfo.VIPLV <= 9)
                {
                    VIPBorder.spriteName = "vip_avatar_border_gold";
                }
                else
                {
                    VIPBorder.spriteName = "vip_avatar_border_gold";
                    
                }
                this.VIPSliderSprite.color = vipActiveColor;
                this.VIPLVIcon.spriteName = VIPLVIcon.spriteName.Replace("_grey", string.Empty);
            }
            else
            {
                this.VIPBorder.gameObject.SetActive(true);

                VIPBorder.spriteName = "vip_avatar_border_grey";
                this.VIPSliderSprite.color = Color.grey;
                this.VIPLVIcon.spriteName = VIPLVIcon.spriteName.Replace("_grey", string.Empty) + "_grey";
            }

            userLevelObj.transform.localPosition = levelPos1;
        }
        else
        {
            this.VIPInfo.SetActive(false);
            userLevelObj.transform.localPosition = levelPos2;
        }

        UpdateMonthlyCard();
        UpdateDailyReward();
    }
	
    public void SetSecretaryTips(string text)
    {
        if (!FTEContextView.IsFTEHelpMsgShow && !string.IsNullOrEmpty(text))
        {
            secretaryTips.text = text;
            secretoryTipObj.SetActive(true);
            return;
        }
        secretoryTipObj.SetActive(false);
    }

    public void CloseSecretaryTips(GameObject obj)
    {
        secretoryTipObj.SetActive(false);
    }

	
	public void HideSecretary()
	{
	}
	
	public void OnBossClick()
	{
		SoundHelper.PlaySFX("UI/Button/Tap");
		bossClickHandler(this, new EventArgs());
	}
	
	void onVIPClick()
	{
		if(FTEProxy.IsStageComplete((int)STAGE.STAGE_19))
		{
			ApplicationFacade.Instance.SendNotification("module_vip");
		}
		else
		{
			ApplicationFacade.Instance.SendNotification("vip_open_intros");
		}
	}
	
	void OnBossTowerMapClick()
	{
        BossTowerMapProxy btmp = ApplicationFacade.Instance.RetrieveProxy("BossTowerMapProxy") as BossTowerMapProxy;
        btmp.Enter();
	}
	
	public void CloseSystemMsg()
	{		
		msgCon.show(false);
	}
	
	public void onSecretaryClick()
	{
		SoundHelper.PlaySFX("UI/Button/Tap");
		
		ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter",
                new OpenModuleWithParameterVO("msg_sysmsg_get", null));
	}

	public void SetSystemMsg(SystemMessageListVO vo)
	{
		msgCon.setMessageList(vo);
				
		if (vo.hasMsgs)
		{
			if (SystemMessageCon.userOpenStatus)
			{
				msgCon.show(true);
			}
			else 
			{
				CloseSystemMsg();
			}
		}
		else
		{
			CloseSystemMsg();

			AniBackground.ShowSecrectary(true);
		}

		systemMsgNew.SetActive(vo.UnReadMsg() > 0);
	}
	
	public void onGameCenterClick()
	{
		SoundHelper.PlaySFX("UI/Button/Tap");
		gameCenterHandler(this, new EventArgs());
	}
	
	#region IActionHandler implementation
	public void handleAction (string type, object data, object sender)
	{
		switch (type) 
		{
		case "OpenSystemMsg":
			SystemMessageCon.userOpenStatus = true;
			break;
		case "CloseSystemMsg":
			SystemMessageListVO vo = data as SystemMessageListVO;
			systemMsgNew.SetActive(vo != null && vo.UnReadMsg() > 0);
			break;
		}
	}
	#endregion
	
	public void ShowSecretary(bool show)
	{
	    AniBackground.ShowSecrectary(show);
		CloseSecretaryTips(null);
	}
	
	public void OnMiniGameClick()
	{}

	public void OnLeadAvatarClick()
	{
		SoundHelper.PlaySFX("UI/Button/Tap");
		if(playerInfoHandler != null)
		{
			playerInfoHandler(this, new EventArgs());
		}
		ButtonsChainMenu.Switch();
	}

	public void OnEventCenterClick()
	{
        EventCenterProxy proxy =
            ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy") as EventCenterProxy;
        proxy.GetEventCenter();
    }

	#region FTE methods
	public void ShowFTECardRewardIntro()
	{
		if (FTECardRewardIntroViewObj == null && FTECardRewardIntroViewPrefab != null)
		{
			FTECardRewardIntroViewObj = Instantiate(FTECardRewardIntroViewPrefab) as FTECardRewardIntroView;
			FTECardRewardIntroViewObj.transform.parent = this.gameObject.transform;
			FTECardRewardIntroViewObj.transform.localScale = Vector3.one;
			FTECardRewardIntroViewObj.transform.localPosition = new Vector3(0, 0, -410);
			FTECardRewardIntroViewObj.ResourceReleaseHandle += ReleaseFTECardRewardIntroView;
		}
		
		if(FTECardRewardIntroViewObj == null) return;
		
		UpdateBossAppeared(false);
		
		MainContainer.ShowScreenMask(true, false, false);
		FTECardRewardIntroViewObj.gameObject.SetActive(true);
	}

	public GameObject GetFTECardRewardTrigger()
	{
		return FTECardRewardIntroViewObj.ContinueButton.gameObject;
	}
	
	public void ReleaseFTECardRewardIntroView(object obj, EventArgs args)
	{
		MainContainer.ShowScreenMask(false, false, false);
		
		if (FTECardRewardIntroViewObj != null)
		{
			Destroy(FTECardRewardIntroViewObj.gameObject);
		}
		FTECardRewardIntroViewObj = null;
		FTECardRewardIntroViewPrefab = null;
		Destroy(FTECardRewardIntroViewPrefab);
		
		UpdateBossAppeared(bBossAppeared);
	}
	
	public static bool IsFTECardRewardShowing()
	{
		return bIsFTECardRewardShowing;
	}
	
	public static void SetFTECardReward(bool bShow)
	{
		bIsFTECardRewardShowing = bShow;
	}
	#endregion
	
	public void SetVIPHighLight(bool active, float seconds=0)
	{
		if(!FTEProxy.IsStageComplete((int)STAGE.STAGE_19) || !this.gameObject.activeInHierarchy)
		{
			return;
		}
		
		if(active)
		{
			this.VIPFteShine.SetActive(true);

			TweenColor[] colorTweners = VIPFteShine.GetComponentsInChildren<TweenColor>();
			
			for(int i=0; i<colorTweners.Length; i++)
			{
				colorTweners[i].from = new Color(1, 1, 1, 0);
				colorTweners[i].to = new Color(1, 1, 1, 1);
				
				colorTweners[i].ResetToBegin();
				colorTweners[i].Play(true);
			}

			if(seconds > 0)
			{
				this.VIPFteShine.SetActive(true);
				this.IsVIPHighLightAnimating = true;
				this.VIPHighLightAnimatingTime = Time.realtimeSinceStartup + seconds;
			}
		}
		else
		{
			if(!this.IsVIPHighLightAnimating)
			{
				this.VIPFteShine.SetActive(false);
			}
		}
	}
	
	void StopVIPHighLight()
	{
		VIPFteShine.SetActive(false);
		IsVIPHighLightAnimating = false;
	}
	
	bool IsVIPHighLightAnimating = false;
	float VIPHighLightAnimatingTime = 0;
	
	void Update()
	{
		if(IsVIPHighLightAnimating && Time.realtimeSinceStartup >= VIPHighLightAnimatingTime)
		{
			StopVIPHighLight();
		}
	}
	
	public Transform offerButtonTransf;
	public Transform chainGemsTransf;
	public GameObject offerRingEffectObj;
	public GameObject gemsEffectObj;
	public UISprite offerButtonSprite;
	
	public bool chainPlayFlag = false;
	
	public bool offerEnable = false;

	public void UpdateOfferEffect(bool playFlag)
	{
	}
	
	
	//fly from the offer button to chain
	public Vector3 GetOfferFlyFromPos()
	{
		if(chainPlayFlag)
		return offerButtonTransf.position;
		return chainGemsTransf.position;
	}
	
	// update Monthly Card hotspot 
	public void UpdateMonthlyCard()
	{
		this.monthlyCard.SetActive(ApplicationVO.IsFeatureOn(Feature.TITLE_MONTHL_CARD));

		if(monthlyCard.activeSelf)
		{
			this.monthlyCardEffect.SetActive(PlayerInfoProxy.Instance().SecondsLeftByMonthVIPCollect() == 0);	
		}		
	}

	// update Daily Reward hotspot
	public void UpdateDailyReward()
	{
		bool isActive = PlayerInfoProxy.Instance().IsDailyRewardActive;
		if(dailyReward.activeSelf != isActive)
		{
			dailyReward.SetActive(isActive);
			this.activityGrid.repositionNow = true;
		}
		if(isActive)
		{
			bool isDrawn = PlayerInfoProxy.Instance().IsDrawnCurDailyReward();
			this.dailyRewardColse.SetActive(isDrawn);
			this.dailyRewardOpen.SetActive(!isDrawn);		
		}
	}

	// update Festival Activity
	public void UpdateFestivalActivity(LoadInfoVO vo, bool setTexture)
	{
		bool isActive = vo.festival_info != null && vo.festival_info.left_sec > 0 && Time.realtimeSinceStartup - vo.fixTime < vo.festival_info.left_sec;
		if(festivalActivity.activeSelf != isActive)
		{
			festivalActivity.SetActive(isActive);
			this.activityGrid.repositionNow = true;
		}

		if(isActive && setTexture)
		{			
			festivalActivityIcon.SetMiscRes("festival_icon_chrome_" + vo.festival_info.id, useMask:false, poolId:AssetPoolId.DEFAULT, doCompression:true);
		}
		//slotMachine hotspot
		isActive = vo.slotMachineCountDown > 0 && Time.realtimeSinceStartup - vo.fixTime < vo.slotMachineCountDown;
		if(Go_slotMachine.activeSelf != isActive)
		{
			Go_slotMachine.SetActive(isActive);
			this.activityGrid.repositionNow = true;
		}
		if(isActive && setTexture)
		{			
			this.ota_slotmachineIn.SetSelf();
		}

		// miniGameActivity hotspot 
		isActive = vo.miniGame != null && vo.miniGame.countdown > 0 && Time.realtimeSinceStartup - vo.fixTime < vo.miniGame.countdown;
		if(miniGameActivity.activeSelf != isActive)
		{
			miniGameActivity.SetActive(isActive);
			this.activityGrid.repositionNow = true;
		}
		
		isActive = vo.auctionCountdown > 0 && Time.realtimeSinceStartup - vo.fixTime < vo.auctionCountdown;
		if(auctionActivity.activeSelf != isActive)
		{
			auctionActivity.SetActive(isActive);
			this.activityGrid.repositionNow = true;
		}
		if(isActive && setTexture)
		{			
			this.auctionActivityIcon.SetMiscRes("auction_icon_chrome", useMask:false, poolId:AssetPoolId.DEFAULT, doCompression:true);
		}

		if(setTexture)
		{
			activityGrid.repositionNow = true;			

			SetEventInfo(vo.eventInfo);
			Invoke("RefreshOtaIcons", 0.2f);

			this.SetSubPack(vo.subPack);
		}
	}

	public void SetDailQuestiNumberTip(bool hasNew = false)
	{
		if (dailyQuestNumberTip == null)
			return;
		dailyQuestNumberTip.gameObject.SetActive(hasNew);
		if(hasNew) dailyQuestNumberTip.SetContent("NEW");
	}

	
	// refresh all textures to prevent gray background
	void RefreshOtaIcons()
	{
		if(textureIcons == null)
		{
			return;
		}
		foreach(UITexture tex in textureIcons)
		{
			if(tex != null)
			{
				tex.mainTexture = tex.mainTexture;
			}
		}
	}
	
	public UITexture[] textureIcons;

	public NumberTip NumberTipOfAchievement;

	public HomePanelEventManager homeEventManager;

	void SetEventInfo(HomePanelVO.EventInfoVO[] eventInfos)
	{
		homeEventManager.SetEvents(eventInfos);
	}

  public void ShowAnniversaryGift(SpecialGiftsVO giftsVO)
  {
    if(!giftsVO.NotYet())
    {
      giftsVO.giftList[giftsVO.giftList.Length-1].ConfrimString = DataStr.getString("anniversaryEgg.hint", PlayerInfoProxy.GetPlayerInfo().name);
      ShowGiftView(giftsVO.giftList);
    }
    if(giftsVO.HasNextGifts())
    {
      SetSpecialGift(giftsVO.GetNextCountDown());
    }
    else
    {
      if(OnViewSwitchIn != null) OnViewSwitchIn -= ClaimSpecialGifts;
    }
  }

  public void ShowGiftView(GiftVO giftVO)
  {
    InitAnniversaryGift();
    anniversaryGiftView.SetContent(giftVO);
  }

  void InitAnniversaryGift()
  {
    if(!anniversaryGiftView)
    {
      anniversaryGiftView = NGUITools.AddChild(MainContainer._instance.RootPanel.gameObject, anniversaryGiftPrefab.gameObject).GetComponent<AnniversaryGiftModule>();
      anniversaryGiftView.transform.localPosition += DepthManager.GetDepth(DepthType.THIRD);
      OnViewSwitchIn += anniversaryGiftView.RefreshView;
    }
  }

  public void ShowGiftView(GiftVO[] giftVO)
  {
    InitAnniversaryGift();
    anniversaryGiftView.SetContent(giftVO);
  }

  void ClaimSpecialGifts()
  {
    AnniversaryGiftProxy anniversaryProxy = ApplicationFacade.Instance.RetrieveProxy("AnniversaryGiftProxy") as AnniversaryGiftProxy;
    anniversaryProxy.ClaimSpecialGifts();
  }

  public void SetSpecialGift(int specialGiftCd)
  {
	  if(specialGiftCd <= 0)
	  {
	    ClaimSpecialGifts();
		  return;
	  }
    FPSDisplay.Instance.SafeAddDelayEventWithOutTimeStamp(SchedulerTask.GIFT_COUNTDOWN, specialGiftCd, GiftCountDown);
  }

  void GiftCountDown()
  {
    if(this.gameObject.activeInHierarchy) ClaimSpecialGifts();
    else OnViewSwitchIn += ClaimSpecialGifts;
  }

  public void SwitchInView()
  {
    if(OnViewSwitchIn != null) OnViewSwitchIn();
  }

  public void UpdateTimeStamp()
  {
    homeEventManager.UpdateTimeStamp();
  }

  void EnableHalloween(HomePanelVO.HalloweenEventVO halloweenEventVO)
  {
    if(halloweenEventVO == null)
    {
      if(halloweenModule != null)
      {
        halloweenModule.gameObject.SetActive(false);
      }
      return;
    }
    if(halloweenModule == null)
    {
      halloweenModule = NGUITools.AddChild(this.gameObject, halloweenModulePrefab.gameObject).GetComponent<HalloweenModule>();
    }
    FPSDisplay.Instance.SafeAddDelayEventWithOutTimeStamp(SchedulerTask.Halloween_Key, halloweenEventVO.countDown, delegate() {
        halloweenModule.gameObject.SetActive(false);
      });
    halloweenModule.gameObject.SetActive(halloweenEventVO != null ? true : false);
    halloweenModule.SetContent(null);
  }

  void ShowPrayNumTip(int count)
  {
    bool show = count > 0;
    this.prayNumTip.gameObject.SetActive(show);
    if(show)
    {
      this.prayNumTip.SetContent(count >= 10 ? "9+" : count.ToString());
    }
  }

  public void SetSubPack(int hasSubpack)
  {
    if(subPackView == null && hasSubpack <= 0) return;
    
    if(subPackView == null)
    {
	  GameObject subPack = Resources.Load<GameObject>("Prefabs/HomePanel/SalePackView");
	  subPackView = NGUITools.AddChild(this.gameObject, subPack).GetComponent<HomePanelSubPacker>();
    }
    subPackView.ShowSubPack(hasSubpack);
  }

  public void ShowSubPackDetailView(HomePanelVO.SubPackInfoVO infoVo)
  {
    subPackView.SetContent(infoVo);
  }
}
