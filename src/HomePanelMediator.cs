using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mediator for the home module. It reacts to the notifications listed below and drives the home
/// view, the animated or OTA background, side-bar tips and countdowns, and the home popups.
/// </summary>
public class HomePanelMediator : GameModuleMediator
{
    public const string HOME_EVENT_TIME_UP = "home_event_time_up";

    public const string SHOW_ANNIVERSARY_GIFT_VIEW = "show_anniversary_gift_view";
    public const string CLAIM_SUBSCRIPTION_PACK = "claim_subscription_pack";
    public const string GET_SUBSCRIPTION_PACK_INFO = "get_subscription_pack_info";
    public const string UPDATE_SCRIFITS = "UPDATE_SCRIFITS";

    public const string NAME = "HomePanelMediator";

    /// <summary>
    /// A VIP highlight lasts 9.8 s and starts at most once every 30 s, so one highlight ends before
    /// the next can begin.
    /// </summary>
    private const float VIPHighlightTime = 9.8f;

    private const float VIPHighlightInterval = 30f;

    private LoadInfoVO loadInfoVO;

    private bool locked;
    private float VIPLastHighlightTime;
    /// <summary>
    /// Static so the flag survives mediator instances. The deep-link branch of loadInfoOk sets it,
    /// and the next switch-in clears it and runs one loadInfo(true).
    /// </summary>
    public static bool needFirstLoadInfo = false;

    /// <summary>
    /// Gates CheckActivity. It is cleared once a reload is requested, so later ticks don't request
    /// again. Only a switch-in re-arms it.
    /// </summary>
    private bool bCheckActivity = false;

    public HomePanelMediator(HomePanelView view)
        : base(NAME, view)
    {
    }

    /// <summary>
    /// Static count of switch-ins made while FTEStatus &gt; 0. The ad call fires only when it
    /// reaches exactly 5, so at most once per process.
    /// </summary>
    private static int openTime = 0;

    /// <summary>
    /// The mediator whose handlers are currently attached to the buttons' static events.
    /// </summary>
    private static HomePanelMediator handlersOwner;

    public override string GetModuleName()
    {
        return "module_home";
    }

    /// <summary>
    /// View handlers belong to this instance's view. The static button events are moved from the
    /// previous owner to this one, otherwise one click would run both mediators' handlers.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();

        homePanelView.bossClickHandler += this.OnBossClick;
        homePanelView.playerInfoHandler += OnPlayerInfoClick;
        homePanelView.gameCenterHandler += OnGameCenterClick;
        // the buttons' static events outlive a restart's scene: the home mediator before this one lets go of them
        if (handlersOwner != null)
        {
            InboxButtonResponsor.InboxClickHandler -= handlersOwner.OnInboxClick;
            GiftBoxButtonResponsor.GiftBoxClickHandler -= handlersOwner.OnGiftBoxClick;
            PlayerInfoButtonResponsor.PlayerInfoHandler -= handlersOwner.OnPlayerInfoClick;
        }
        handlersOwner = this;
        InboxButtonResponsor.InboxClickHandler += OnInboxClick;
        GiftBoxButtonResponsor.GiftBoxClickHandler += OnGiftBoxClick;
        PlayerInfoButtonResponsor.PlayerInfoHandler += OnPlayerInfoClick;

    }

    /// <summary>
    /// A notification name missing here never reaches HandleNotification, even if it has a case
    /// there.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        var notificationList = base.ListNotificationInterests();

        notificationList.Add("loadInfoOk");
        notificationList.Add("fte_ping_hint_object");
        notificationList.Add("secretary_event_msg");
        notificationList.Add("userInfoUpdate");
        notificationList.Add("fte_hint_msg_showed");
        notificationList.Add("home_panel_lock");
        notificationList.Add("menu_option_go_home");
        notificationList.Add("msg_sysmsg_reply");
        notificationList.Add("command_update_inbox_unread");

        notificationList.Add("fte_begin_step");

        notificationList.Add("getEventList");

        notificationList.Add("game_tick");

        notificationList.Add("notification_offer_button_status");
        notificationList.Add("notification_update_has_offer");

        notificationList.Add("MonthCard_Colloect_Finish");

        notificationList.Add("module_home_secretary");
        notificationList.Add("module_home_sepecial_gifts");

        notificationList.Add(HomePanelMediator.HOME_EVENT_TIME_UP);

        notificationList.Add(SHOW_ANNIVERSARY_GIFT_VIEW);
        notificationList.Add(CLAIM_SUBSCRIPTION_PACK);
        notificationList.Add(GET_SUBSCRIPTION_PACK_INFO);
        notificationList.Add(UPDATE_SCRIFITS);

        return notificationList;
    }


    public override void OnModuleSwitchedIn()
    {
        if (ApplicationVO.IsFeatureOn(112))
        {
            // Without load info or an anniversary video name, the default movie is played.
            string vedio = loadInfoVO == null || string.IsNullOrEmpty(loadInfoVO.anniversaryVedio) ? "fenverix" : loadInfoVO.anniversaryVedio;
            Fenverix.Movie.MovieView.PlayMovie(vedio);
        }
        AssetPool.Instance.Release();

        OTA_UITexture.ReleaseDefaultRes();
        bool isFTE = (Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy).IsFteComplete();
        // The clan's animated background is used until FTE is complete or when the server gives no
        // menu background. Otherwise the server theme is applied.
        if (loadInfoVO == null || string.IsNullOrEmpty(loadInfoVO.mainMenuBg) || !isFTE)
        {
            ShowBackgroundAni();
        }
        else
        {
            UpdateMainTheme(loadInfoVO.mainMenuBg);
        }

        SendNotification("home_panel_show", true);
        homePanelView.SetBossAppear(loadInfoVO, inforProxy.data);
        SoundHelper.PlayDefaultBG();
        homePanelView.UpdatePlayerInfo();
        if (loadInfoVO != null)
        {
            homePanelView.UpdateFestivalActivity(loadInfoVO, true);
        }

        if (homePanelView.aBP != null)
        {
            homePanelView.aBP.RefreshABP();
        }
        SendNotification("fte_command_msg", "fte_command_chrome");
        SendNotification("notification_get_interstitial_ads");

        if (playerProxy.FTEStatus > 0)
        {
            // systemMemorySize is in megabytes, so devices with 400 MB or less never reach the ad
            // call.
            if (++openTime == 5 &&
                SystemInfo.systemMemorySize > 400)
            {

                PrivetorLab.ADS.KADS.Chartboost();
            }
        }
        PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
        // The event list is flagged for showing only when the server version is newer than the
        // stored one, so once per version bump.
        if (playerInfo.eventCenterVersion > EventCenterProxy.ecVersion)
        {
            EventCenterProxy.showEventList = true;
            EventCenterProxy.ecVersion = playerInfo.eventCenterVersion;
        }

        PlayerPrefsProxy m_PlayerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        // NEW is shown when the global pack changed or the new inventory has not been shown yet.
        if ((playerInfo != null && playerInfo.globalPackChanged) || (m_PlayerPrefsProxy.ShowNewInventory == false))
        {
            homePanelView.numberTip.SetContent("NEW");
        }
        else
        {
            homePanelView.numberTip.gameObject.SetActive(false);
        }

        if (playerInfo != null && playerInfo.eventCenter)
        {
            if (homePanelView.ecBtn != null)
            {
                // Cleared and hidden here. Only a non-empty getEventList reply shows them again.
                homePanelView.ecBtn.ClearEventsList();
                homePanelView.ecBtn.gameObject.SetActive(false);
                homePanelView.bannerSp.gameObject.SetActive(false);
            }

            EventCenterProxy eventProxy = ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy") as EventCenterProxy;
            eventProxy.GetEventList();

            if (playerInfo.firstEventCenterPop && EventCenterProxy.firstEventCenterPop)
            {
                EventCenterProxy ecProxy = ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy") as EventCenterProxy;
                ecProxy.GetEventCenter();
                // Cleared so the event-center popup opens at most once per process, even if the
                // server keeps the flag set.
                EventCenterProxy.firstEventCenterPop = false;
            }
        }

        PlayerInfoProxy.Instance().VIPLevelUpEventProcess();

        homePanelView.UpdateOfferEffect(homePanelView.chainPlayFlag);

        if (needFirstLoadInfo)
        {
            needFirstLoadInfo = false;
            HomeProxy proxy = Facade.RetrieveProxy("HomeProxy") as HomeProxy;
            proxy.loadInfo(true);
        }

        if (loadInfoVO != null && loadInfoVO.haveNewAchievement)
        {
            homePanelView.NumberTipOfAchievement.SetContent(-1);
        }
        else
        {
            homePanelView.NumberTipOfAchievement.gameObject.SetActive(false);
        }

        // Exactly one quest-mode tag group is visible: the one for the current quest mode is shown
        // and the other hidden.
        SendNotification("showSideToolBarByTag", PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? "questModeNightmare" : "questModeNormal");
        SendNotification("hideSideToolBarByTag", PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? "questModeNormal" : "questModeNightmare");

        PlayerInfoProxy infoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        // A side-bar tip is shown once the player's level reaches the unlock level, and stays
        // until the module has been entered.
        if (!PlayerPrefsProxy.IsEquipmentModeEntered && GDSProxy.Instance.gdsVO.ParseFuncUnlockLv("equip") <= infoProxy.data.level)
        {
            SendNotification("set_side_bar_tip", new SideButtonTipVO("equipment", -1));
        }
        if (!PlayerPrefsProxy.IsArenaModuleEntered && GDSProxy.Instance.gdsVO.ParseFuncUnlockLv("arena") <= infoProxy.data.level)
        {
            SendNotification("set_side_bar_tip", new SideButtonTipVO("arena", -1));
        }
        if (!PlayerPrefsProxy.IsGuildModuleEntered && GDSProxy.Instance.gdsVO.ParseFuncUnlockLv("guild") <= infoProxy.data.level)
        {
            SendNotification("set_side_bar_tip", new SideButtonTipVO("guild", -1));
        }
        PlayerInfoProxy.Instance().CheckQuestionnarie(false);
        if (loadInfoVO != null)
        {
            SendNotification("set_side_bar_tip", new SideButtonTipVO("module_player_battle", loadInfoVO.duelNew ? -1 : 0));
            SendNotification("set_side_bar_tip", new SideButtonTipVO("upgrade", loadInfoVO.sacrificeLeft));
        }
        CheckDailyQuest();

        bCheckActivity = true;

        homePanelView.SwitchInView();
    }


    public override void OnModuleSwitchedOut()
    {
        HideBackgroundAni();

        SendNotification("home_panel_show", false);

        if (homePanelView.ecBtn != null)
        {
            homePanelView.ecBtn.ClearEventsList();
            homePanelView.ecBtn.gameObject.SetActive(false);
            homePanelView.bannerSp.gameObject.SetActive(false);
            AssetPool.Instance.Release();
        }
    }

    public static void ShowBackgroundAni()
    {
        ShowBackgroundAni(() =>
        {
            var player = PlayerInfoProxy.Instance().data;
            if (player != null)
            {
                AniBackground.SetBackground(player.clan);
            }
        });
    }

    /// <summary>
    /// Does nothing while player data or the callback is null. With depth-only clearing, the
    /// animated background shows behind the UI. It stays hidden while the callback and the
    /// secretary layer are set, and is revealed only at the end.
    /// </summary>
    public static void ShowBackgroundAni(System.Action setAniBg)
    {
        var player = PlayerInfoProxy.Instance().data;
        if (player != null && setAniBg != null)
        {
            MainContainer.SetCameraClearFlags(CameraClearFlags.Depth);
            MainContainer.SetBackground(null);
            AniBackground.Hidden(true);
            AniBackground.Show(true);

            setAniBg();

            AniBackground.ChangeSecretaryLayer(!FTEProxy.IsStageComplete(0));

            AniBackground.Hidden(false);
        }
    }

    /// <summary>
    /// Restores solid-colour clearing, undoing ShowBackgroundAni.
    /// </summary>
    public static void HideBackgroundAni()
    {
        MainContainer.SetCameraClearFlags(CameraClearFlags.SolidColor);
        AniBackground.Show(false);
    }

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "menu_option_go_home":
                ClearStack(true);
                Push(false);
                break;
            case "home_panel_lock":
                // While locked, loadInfoOk still stores the data and timestamps but skips the
                // stack reset and everything after it.
                locked = (bool)notification.Body;
                break;
            case "loadInfoOk":
                loadInfoVO = notification.Body as LoadInfoVO;
                homePanelView.UpdateTimeStamp();
                var playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
                // A changed exchange-shop timestamp marks the shop as updated for later checks.
                if (!playerPrefsProxy.ExchangeshopTimestemp.Equals(loadInfoVO.exchangeshopTimestep))
                {
                    playerPrefsProxy.ExchangeshopTimestemp = loadInfoVO.exchangeshopTimestep;
                    playerPrefsProxy.IsExchangeshopUpdate = true;
                }

                if (locked)
                {
                    return;
                }
                (Facade.RetrieveProxy("GameMessageProxy") as GameMessageProxy).unLock();
                ClearStack(false);
                Push(false);
                homePanelView.SetContext(loadInfoVO);

                // Before a guild battle the end countdown is 0 and the begin countdown is shown
                // with the start label. For example, end 0 and begin 3600 gives 3600 with the
                // start label. Otherwise the end countdown is shown with the end label.
                long gvgTime = loadInfoVO.gvgEndCountDown == 0 ? loadInfoVO.gvgBeginCountDown : loadInfoVO.gvgEndCountDown;
                SendNotification("set_side_bar_countdown", new SideButtonCountdownVO("guild", gvgTime, loadInfoVO.gvgEndCountDown != 0, true, (loadInfoVO.gvgEndCountDown != 0 ? DataStr.getString("sidebar.countdown.guild.battleend") : DataStr.getString("sidebar.countdown.guild.battlestart")), "tag_guild", false));

                // A missing quest activity becomes an empty QuestMapVO, so the countdowns below
                // still get default values. Both quest modes receive the same countdown, and which
                // tag is visible decides what the player sees.
                QuestMapVO campaignVO = loadInfoVO.questActivity ?? new QuestMapVO();
                SideButtonCountdownVO countdownsVO = new SideButtonCountdownVO("questModeNormal", campaignVO.countdown, true, true, string.Empty, "tag_" + campaignVO.mapType, campaignVO.extraMapInfo != null ? campaignVO.extraMapInfo.dontHide != 0 : false);
                SendNotification("set_side_bar_countdown", countdownsVO);
                countdownsVO = new SideButtonCountdownVO("questModeNightmare", campaignVO.countdown, true, true, string.Empty, "tag_" + campaignVO.mapType, campaignVO.extraMapInfo != null ? campaignVO.extraMapInfo.dontHide != 0 : false);
                SendNotification("set_side_bar_countdown", countdownsVO);

                countdownsVO = new SideButtonCountdownVO("gacha", loadInfoVO.gachaStormEndCountdown, true, true, string.Empty, "tag_gachaStorm", false);
                SendNotification("set_side_bar_countdown", countdownsVO);

                // A pending deep link is handled only after FTE stage 0 is complete and outside
                // FTE. In that case the surprise popups are skipped, and a reload is scheduled for
                // the next switch-in.
                if (!string.IsNullOrEmpty(LoadingScene.GetDeepLink()) && FTEProxy.IsStageComplete(0) && !FTEProxy.IsInFTEStage())
                {
                    LoadingScene.SetDeeplinkConfirmState(false);
                    LoadingScene.DeepLinkReceive(LoadingScene.GetDeepLink());
                    needFirstLoadInfo = true;
                }
                else
                {
                    CheckSurprise();
                }
                // With FTE disabled, stage 0 is reported complete so the checks on stage 0 pass.
                if (!FTEProxy.enableFTE && !FTEProxy.IsStageComplete(0))
                {
                    FTEProxy ftep = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
                    ftep.SendCompleteStage("0", string.Empty);
                }

                break;
            case "fte_ping_hint_object":
                // Hint pings are ignored while the view is disabled. Otherwise each tag is
                // answered with its target object or action.
                if (!homePanelView.enabled)
                {
                    return;
                }
                var tagName = notification.Body as string;

                if (tagName == "fte_tag_boss_appear")
                {
                    SendNotification("fte_pong_hint_object", homePanelView.bossAppeared.gameObject);
                }
                else if (tagName == "fte_tag_card_reward_intro_continue")
                {
                    homePanelView.ShowFTECardRewardIntro();
                    SendNotification("fte_pong_hint_object", homePanelView.GetFTECardRewardTrigger());
                }
                else if (tagName == "fte_card_reward_enter_quest")
                {
                    SendNotification("fte_highlight_MSG_OK_BUTTON");
                }
                else if (tagName == "module_global_inventory")
                {
                    SendNotification("fte_pong_hint_object", homePanelView.numberTip.transform.parent.gameObject);
                }
                break;
            case "secretary_event_msg":
                SecretaryProxy secretaryProxy = Facade.RetrieveProxy("Secretary") as SecretaryProxy;
                secretaryProxy.ProcessEvent(notification.Body as string);
                break;
            case "userInfoUpdate":
                homePanelView.inbox.SetContent(inforProxy.data);
                // The inbox count is updated at all times. Player info is refreshed only while
                // this module is active.
                if (isActive)
                {
                    homePanelView.UpdatePlayerInfo();
                }
                break;
            case "fte_hint_msg_showed":
                homePanelView.CloseSecretaryTips(null);
                homePanelView.HideSecretary();
                break;
            case "msg_sysmsg_reply":
                var sysmsg = notification.Body as SystemMessageListVO;
                homePanelView.SetSystemMsg(sysmsg);
                // Secretary tips are shown only when there are no system messages.
                if (!sysmsg.hasMsgs)
                {
                    SetSecretaryTips();
                }
                else
                {
                    homePanelView.CloseSecretaryTips(null);
                }
                break;
            case "command_update_inbox_unread":
                int unread = (int)notification.Body;
                homePanelView.inbox.updateNumber(unread);
                break;
            case "getEventList":
                EventCenterVO eventRe = notification.Body as EventCenterVO;
                // A null or empty event list hides the event-center button and its banner.
                if (eventRe == null || eventRe.EventItems == null || eventRe.EventItems.Count == 0)
                {
                    homePanelView.ecBtn.gameObject.SetActive(false);
                    homePanelView.bannerSp.gameObject.SetActive(false);
                }
                else
                {
                    homePanelView.ecBtn.gameObject.SetActive(true);
                    homePanelView.bannerSp.gameObject.SetActive(true);
                    homePanelView.ecBtn.SetContent(eventRe);
                }
                break;
            case "game_tick":
                UpdateVIPHighlight();

                // The activity check and festival refresh run only while home is on top of the
                // module stack.
                if (loadInfoVO != null && moduleStackProxy.PeekModule() == GetModuleName())
                {
                    CheckActivity();
                    homePanelView.UpdateFestivalActivity(loadInfoVO, false);
                }
                break;
            case "notification_offer_button_status":
                homePanelView.UpdateOfferEffect((bool)notification.Body);
                break;
            case "notification_update_has_offer":
                int[] unreadOfferIDs = (int[])notification.Body;
                SendNotification("notification_add_unread_offer", unreadOfferIDs);
                break;
            case "MonthCard_Colloect_Finish":
                homePanelView.UpdateMonthlyCard();
                break;
            case "module_home_secretary":
                bool show;
                // A body that doesn't parse as a bool gives false, which hides the secretary.
                Boolean.TryParse(notification.Body.ToString(), out show);
                homePanelView.ShowSecretary(show);
                break;
            case "module_home_sepecial_gifts":
                homePanelView.ShowAnniversaryGift(notification.Body as SpecialGiftsVO);
                break;
            case HOME_EVENT_TIME_UP:
                RemoveHomeEvent(notification.Body as HomePanelVO.EventInfoVO);
                break;
            case SHOW_ANNIVERSARY_GIFT_VIEW:
                homePanelView.ShowGiftView(notification.Body as GiftVO);
                break;

            case GET_SUBSCRIPTION_PACK_INFO:
                homePanelView.ShowSubPackDetailView(notification.Body as HomePanelVO.SubPackInfoVO);
                break;

            case CLAIM_SUBSCRIPTION_PACK:
                HomePanelVO.SubpackClaimVO claimVO = notification.Body as HomePanelVO.SubpackClaimVO;
                GiftVO giftDetails = new GiftVO();
                // The claimed rewards are shown through the gift view, then the returned pack
                // state replaces the stored one.
                giftDetails.reward = QuestRewardsUtility.Instance.ConvertToRewardVO(claimVO.rewards);
                SendNotification(SHOW_ANNIVERSARY_GIFT_VIEW, giftDetails);
                loadInfoVO.subPack = claimVO.subPack;
                homePanelView.SetSubPack(loadInfoVO.subPack);
                break;
            case UPDATE_SCRIFITS:
                int fritsNum;
                // A body that doesn't parse gives 0.
                int.TryParse(notification.Body.ToString(), out fritsNum);
                loadInfoVO.sacrificeLeft = fritsNum;
                break;
        }
    }

    private void InitGameMsg()
    {
        GameMessageProxy gmProxy = Facade.RetrieveProxy("GameMessageProxy") as GameMessageProxy;
        gmProxy.getSystemMessage();
    }

    /// <summary>
    /// Every popup here is skipped while the FTE screen is up. The seed offer and the first-load
    /// interstitial are requested only when there are no login rewards or today's reward is not
    /// collected yet.
    /// </summary>
    private void CheckSurprise()
    {
        if (loadInfoVO.beginOffer != null && !FTEMediator.bIsInFTEScreen)
        {
            SendNotification("check_begginer_offer", loadInfoVO.beginOffer);
        }

        if (!FTEMediator.bIsInFTEScreen)
        {
            if ((loadInfoVO.loginRewards != null && loadInfoVO.loginRewards.todayGot == 0) || loadInfoVO.loginRewards == null)
            {
                SendNotification("notification_update_seed_useroffer", loadInfoVO.userOffer);
            }
        }
        if (!FTEMediator.bIsInFTEScreen)
        {
            if (loadInfoVO.loginRewards != null)
            {
                SendNotification("show_login_rewards", loadInfoVO.loginRewards);

                if (loadInfoVO.loginRewards.todayGot == 0)
                {
                    SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.First_Load);
                    SendNotification("notification_get_interstitial_ads");
                }
            }
            else
            {
                SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.First_Load);
                SendNotification("notification_get_interstitial_ads");
            }
        }
    }

    /// <summary>
    /// Requests one reload once a start countdown has passed on the realtimeSinceStartup clock. For
    /// example, fixTime 100 and a countdown of 60 trigger after 160 s. Gacha storm is checked
    /// before the slot machine.
    /// </summary>
    private void CheckActivity()
    {
        if (loadInfoVO == null || !bCheckActivity)
            return;
        if (loadInfoVO.gachaStormStartCountdown > 0 &&
            Time.realtimeSinceStartup > loadInfoVO.fixTime + loadInfoVO.gachaStormStartCountdown)
        {
            bCheckActivity = false;
            HomeProxy loadInfoProxy = Facade.RetrieveProxy("HomeProxy") as HomeProxy;
            loadInfoProxy.loadInfo(false);
        }
        else if (loadInfoVO.slotMachineStartTime > 0 &&
            Time.realtimeSinceStartup > loadInfoVO.fixTime + loadInfoVO.slotMachineStartTime)
        {
            bCheckActivity = false;
            HomeProxy loadInfoProxy = Facade.RetrieveProxy("HomeProxy") as HomeProxy;
            loadInfoProxy.loadInfo(false);
        }
    }

    private void OnBossClick(object target, EventArgs args)
    {
        // On the FTE server the first boss battle is entered directly. Otherwise the boss list is
        // requested.
        if (DServerConnection.enableFTEServer && loadInfoVO.bossList.Length > 0)
        {
            VersusProxy proxy = Facade.RetrieveProxy("VersusProxy") as VersusProxy;

            proxy.EnterVersusBoss(new object[] { loadInfoVO.bossList[0].battleId.ToString(), "chrome_fte" });
        }
        else
        {
            SendNotification("getBossList");
        }
    }
    private void OnPlayerInfoClick(object target, EventArgs args)
    {
        SendNotification("module_player_info");
    }

    private void OnGiftBoxClick(object target, EventArgs args)
    {
        GiftBoxProxy giftBoxProxy = ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy") as GiftBoxProxy;
        giftBoxProxy.GetGiftBox();
    }

    private void OnInboxClick(object target, EventArgs args)
    {
        SendNotification("module_inbox");
    }

    private void OnGameCenterClick(object target, EventArgs args)
    {
        SendNotification("command_gamecenter_open");
    }

    private void OnAchievementEntranceClick(object target, EventArgs args)
    {
        var achievementProxy = ApplicationFacade.Instance.RetrieveProxy("achievement_proxy") as AchievementProxy;
        achievementProxy.GetAchievements();
    }

    public void SetSecretaryTips()
    {
        SecretaryProxy proxy = Facade.RetrieveProxy("Secretary") as SecretaryProxy;
        if (proxy != null)
        {
            homePanelView.SetSecretaryTips(proxy.GetTips());
        }
    }

    public HomePanelView homePanelView
    {
        get { return ViewComponent as HomePanelView; }
    }

    void UpdateVIPHighlight()
    {

        if (PlayerInfoProxy.Instance().data == null || GDSProxy.Instance.GetVipState(PlayerInfoProxy.Instance().data) == GDSProxy.VIPState.Disabled)
        {
            return;
        }

        // VIPLastHighlightTime starts at 0, so the first highlight comes on the first tick after
        // 30 s of real time.
        if (Time.realtimeSinceStartup - VIPLastHighlightTime > VIPHighlightInterval)
        {
            VIPLastHighlightTime = Time.realtimeSinceStartup;
            homePanelView.SetVIPHighLight(true, VIPHighlightTime);
        }
    }

    private void CheckDailyQuest()
    {
        HomeProxy proxy = Facade.RetrieveProxy("HomeProxy") as HomeProxy;
        homePanelView.SetDailQuestiNumberTip(proxy.loadInfoVO.dailyQuestClaim);
    }

    public Vector3 GetOfferFlyFromPos()
    {
        return homePanelView.GetOfferFlyFromPos();
    }

    private void RemoveHomeEvent(HomePanelVO.EventInfoVO homeEventInfo)
    {
        if (homeEventInfo == null)
        {
            return;
        }

        // Only the first entry with a matching event type is set to null. The array keeps its
        // length.
        for (int i = 0; i < loadInfoVO.eventInfo.Length; i++)
        {
            if (loadInfoVO.eventInfo[i] != null && loadInfoVO.eventInfo[i].eventType == homeEventInfo.eventType)
            {
                loadInfoVO.eventInfo[i] = null;
                break;
            }
        }
    }

    public class AniBgConfigs
    {
        public AniBackground.AniBgVO[] root;
    }
    /// <summary>
    /// A name starting with aniBG selects an entry of the AniBgConfig resource by the index after
    /// the underscore. Any other name is loaded as an OTA background.
    /// </summary>
    private void UpdateMainTheme(string bgName)
    {
        if (bgName.StartsWith("aniBG"))
        {
            int aniBgIndex = GetAniBgIndex(bgName);
            AniBackground.AniBgVO sentBgVo = JsonUtility.DeserilizeFormResources<AniBgConfigs>("Configs/AniBgConfig").root[aniBgIndex];
            ShowBackgroundAni(() =>
            {
                AniBackground.SetBackground(sentBgVo);
            });
            // Shown here even when ShowBackgroundAni did nothing because player data was null.
            AniBackground.Show(true);
        }
        else
        {
            AniBackground.Show(false);
            MainContainer.SetOTABackground(bgName, true);
        }
    }

    /// <summary>
    /// "aniBG_3" gives 3. A name without exactly one underscore, or with a non-numeric suffix,
    /// gives 0.
    /// </summary>
    private int GetAniBgIndex(string _bgName)
    {
        if (string.IsNullOrEmpty(_bgName))
        {
            return 0;
        }

        string[] _ss = _bgName.Split('_');
        if (_ss != null && _ss.Length == 2)
        {
            int temInt;
            int.TryParse(_ss[1], out temInt);
            return temInt;
        }

        return 0;
    }
}
