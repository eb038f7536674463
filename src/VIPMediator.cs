/*
 * Connects the VIP page to the rest of the application through PureMVC notifications. Open
 * notifications push the VIP module, start its music and pick a tab. Server replies fill the Buy,
 * Gift, Intro and Gacha tabs of VIPView.TabsContainer, refresh player status after purchases or
 * item use, and raise confirmations or new-card notices. Gacha state spans notifications: the
 * chosen target card is reapplied to each gacha list reply, and the latest summon result is kept
 * so retry prompts and replies update it in place. Game ticks count down the exchange timer while
 * the Gacha tab is current.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrideRo;

public class VIPMediator : ModuleMediator {
  public const string NAME = "VIP_mediator";
  /// <summary>
  /// Set by OPEN_NEXT_VIP_INTRO and read when the intros reply arrives, so the intro tab moves on
  /// to its next item.
  /// </summary>
  private bool showNextIntro = false;
  /// <summary>
  /// Latest summon result; retry prompts read its counts, and retry replies overwrite its fields
  /// before rebroadcasting it.
  /// </summary>
  private VIPGachaResultVO gachaResultVO;

  public VIPMediator(VIPMainPage view) : base(NAME, view) { }

  /// <summary>
  /// Static flag read and cleared by OnModuleSwitchedIn to reload status and the pack list when the
  /// module comes back into view.
  /// </summary>
  public static bool needRefresh = false;

  public VIPMainPage VIPView { get { return this.ViewComponent as VIPMainPage; } }

  public override string GetModuleName() {
    return ModuleName.VIP_MODULE;
  }

	public override void OnRegister() {
		base.OnRegister();
  }

  /// <summary>
  /// Target card chosen by the player; reapplied to each incoming gacha list so a refreshed list
  /// keeps the selection.
  /// </summary>
  private DeckItemVO gachaTargetCard;

  /// <summary>
  /// Extends the base list; under PureMVC a notification not added here never reaches the switch in
  /// HandleNotification.
  /// </summary>
  public override IList<string> ListNotificationInterests() {
    IList<string> notiList = base.ListNotificationInterests();
    notiList.Add(NotificationConstants.MODULE_VIP);
    notiList.Add(NotificationConstants.OPEN_VIP_INTRO);
    notiList.Add(NotificationConstants.NOTIF_GET_VIP_PACKS_REPLY);
    notiList.Add(NotificationConstants.NOTIF_GET_VIP_GIFTS_REPLY);
    notiList.Add(NotificationConstants.NOTIF_GET_VIP_INTROS_REPLY);
    notiList.Add(NotificationConstants.NOTIF_GET_VIP_GACHA_REPLY);
    notiList.Add(NotificationConstants.NOTIF_BUY_VIP_PACK_REPLY);
    notiList.Add(NotificationConstants.NOTIF_CLAIM_WEEKLY_GIFT_REPLY);
    notiList.Add(NotificationConstants.NOTIF_CLAIM_MONTHLY_GIFT_REPLY);
    notiList.Add(NotificationConstants.FTE_VIP_START_ROLL);
    notiList.Add(NotificationConstants.FTE_PING_HINT_OBJECT);
    notiList.Add(NotificationConstants.FTE_VIP_SHOW_DIALOG);
    notiList.Add(NotificationConstants.NOTIF_USE_VIP_ITEM_REPLY);
    notiList.Add(NotificationConstants.OPEN_NEXT_VIP_INTRO);

    notiList.Add(NotificationConstants.NOTIF_VIP_SUMMON_HISTORY_REPLY);
    notiList.Add(NotificationConstants.NOTIF_VIP_SUMMON_REPLY);
    notiList.Add(NotificationConstants.NOTIF_VIP_EXCHANGE_REPLY);

    notiList.Add(NotificationConstants.NOTIF_CONFIRM_TARGET_GACHA_CARD_VIP);

    notiList.Add(NotificationConstants.VIP_GACHA_VIP_RETRY);
    notiList.Add(NotificationConstants.NOTIF_VIP_GACHA_RETRY_REPLY);
    notiList.Add(NotificationConstants.GAME_TICK);
    return notiList;
  }

  public override void HandleNotification(INotification notification) {
    base.HandleNotification(notification);
    switch (notification.Name) {
      case NotificationConstants.MODULE_VIP:
        Push();
        SoundHelper.PlayBG("MUS/VIP/Loop");
        // Opening from the main entry restarts the bar animation from zero.
        VIPView.resetExpSliderAnima(true);
        VIPView.ShowTab(VIPSwitchTabsContainer.EVIPTab.Buy);
        break;
      case NotificationConstants.OPEN_VIP_INTRO:
        Push();
        SoundHelper.PlayBG("MUS/VIP/Loop");
        VIPView.ShowTab(VIPSwitchTabsContainer.EVIPTab.Intro);
        showNextIntro = false;
        break;
      case NotificationConstants.OPEN_NEXT_VIP_INTRO:
        Push();
        SoundHelper.PlayBG("MUS/VIP/Loop");
        VIPView.ShowTab(VIPSwitchTabsContainer.EVIPTab.Intro);
        showNextIntro = true;
        break;
      case NotificationConstants.NOTIF_GET_VIP_PACKS_REPLY:
        // Packs can arrive while the VIP module is not on top of the module stack; it is pushed
        // only in that case, so it is not stacked twice.
        var module_stack_proxy = ApplicationFacade.Instance.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
        string moduleStackTopName = module_stack_proxy.PeekModule();
        if (moduleStackTopName != ModuleName.VIP_MODULE) {
          Push();
          SoundHelper.PlayBG("MUS/VIP/Loop");
        }
        VIPView.TabsContainer.SetContent(VIPSwitchTabsContainer.EVIPTab.Buy, notification.Body);
        break;
      case NotificationConstants.NOTIF_GET_VIP_GIFTS_REPLY:
        VIPView.TabsContainer.SetContent(VIPSwitchTabsContainer.EVIPTab.Gift, notification.Body);
        VIPView.ShowTab(VIPSwitchTabsContainer.EVIPTab.Gift);
        break;
      case NotificationConstants.NOTIF_GET_VIP_INTROS_REPLY:
        var module_stack_proxy2 = ApplicationFacade.Instance.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
        string moduleStackTopName2 = module_stack_proxy2.PeekModule();
        if (moduleStackTopName2 != ModuleName.VIP_MODULE) {
          Push();
          SoundHelper.PlayBG("MUS/VIP/Loop");
        }
        VIPView.TabsContainer.SetContent(VIPSwitchTabsContainer.EVIPTab.Intro, notification.Body);
        VIPView.ShowTab(VIPSwitchTabsContainer.EVIPTab.Intro);
        // When the page was opened through OPEN_NEXT_VIP_INTRO, the intro tab selects its next
        // item once its content has been filled and shown.
        if (showNextIntro) {
          VIPSwitchTabItem_Intro introTab = (VIPSwitchTabItem_Intro)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Intro);
          introTab.SelectNextItem();
        }
        // Once FTE stage STEP_TEN_SHOW_VIP_INTRO is complete, an FTE command message carrying
        // FTE_COMMAND_VIP_START is sent.
        if (FTEProxy.IsStageComplete(FTEStageIndex.STEP_TEN_SHOW_VIP_INTRO) == true) {
          SendNotification(NotificationConstants.FTE_COMMAND_MSG, FTECommand.FTE_COMMAND_VIP_START);
        }
        break;
      case NotificationConstants.NOTIF_GET_VIP_GACHA_REPLY:
        VIPGachaVO gachaData = (VIPGachaVO)notification.Body;
        // Reattach the remembered target card to the fresh gacha data, if both exist.
        if (gachaTargetCard != null) {
          if (gachaData.VipGacha != null) {
            gachaData.VipGacha.targetCardVO = gachaTargetCard;
          }
        }
        VIPView.TabsContainer.SetContent(VIPSwitchTabsContainer.EVIPTab.Gacha, notification.Body);
        VIPView.ShowTab(VIPSwitchTabsContainer.EVIPTab.Gacha);
        break;
      case NotificationConstants.GAME_TICK:
        // Each game tick drives the exchange countdown in handleVipExchangeTick.
        var applicationProxy = Facade.RetrieveProxy(ApplicationProxy.NAME) as ApplicationProxy;
        handleVipExchangeTick(applicationProxy.gameTime);
        break;
      case NotificationConstants.NOTIF_BUY_VIP_PACK_REPLY:
        // Purchases animate the bar from its currently shown value rather than from zero.
        VIPView.resetExpSliderAnima(false);
        VIPView.RefreshPlayerStatus();
        break;
      case NotificationConstants.NOTIF_CLAIM_WEEKLY_GIFT_REPLY:
        // The weekly gift view is marked claimed only after the player confirms the success popup.
        ConfirmationVO data = new ConfirmationVO(DataStr.getString("vip.gift.receiveSuccess"), string.Empty, ConfirmationVO.TYPE_OK, (yes) => {
          if (yes) {
            var giftTab = (VIPSwitchTabItem_Gift)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gift);
            if (giftTab != null)
              giftTab.WeeklyGiftView.OnClaimed();
          }
        });
        ApplicationFacade.Instance.SendNotification("showConfirmation", data);
        break;
      case NotificationConstants.NOTIF_CLAIM_MONTHLY_GIFT_REPLY:
        VIPGiftPacksVO gifts = notification.Body as VIPGiftPacksVO;
        var giftView = (VIPSwitchTabItem_Gift)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gift);
        if (giftView != null)
          giftView.MonthlyGiftView.OnClaimed(gifts);
        // Only the first item of the first monthly pack is announced as a new card.
        var packs = gifts.MonthlyPacks.Packs[0];
        ApplicationFacade.Instance.SendNotification(ModuleViews.VIP_GET_NEW_CARD, new DeckItemVO[]{packs.Items[0].card});
        break;
      case NotificationConstants.FTE_PING_HINT_OBJECT:
        string objectName = notification.Body as string;
        // Answers an FTE ping for the VIP intro hint object with the buy tab object.
        if (objectName == FTECommand.FTE_VIP_INTRO) {
          SendNotification(NotificationConstants.FTE_PONG_HINT_OBJECT, VIPView.buyTab);
        }
        break;
      case NotificationConstants.FTE_VIP_START_ROLL:
        VIPSwitchTabItem_Intro introItem = (VIPSwitchTabItem_Intro)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Intro);
        introItem.startScroll();
        break;
      case NotificationConstants.FTE_VIP_SHOW_DIALOG:
        VIPView.fteDialog.showDialog();        
        break;
      case NotificationConstants.NOTIF_USE_VIP_ITEM_REPLY:
        VIPView.resetExpSliderAnima(false);
        VIPView.RefreshPlayerStatus();
        // Besides refreshing status like a purchase, this tells the buy tab's pack list that an
        // item was used.
        VIPSwitchTabItem_Buy buyView = (VIPSwitchTabItem_Buy)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Buy);        
        buyView.PacksContent.OnUsePack();
        break;
      case NotificationConstants.NOTIF_VIP_SUMMON_HISTORY_REPLY:
        VIPSwitchTabItem_Gacha gachaItemHistory = (VIPSwitchTabItem_Gacha)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha);
        VipGachaEventsVO eventList = notification.Body as VipGachaEventsVO;
        gachaItemHistory.ShowRecent(eventList);
        break;
      case NotificationConstants.NOTIF_VIP_SUMMON_REPLY:
        VIPSwitchTabItem_Gacha gachaItem = (VIPSwitchTabItem_Gacha)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha);
        this.gachaResultVO = notification.Body as VIPGachaResultVO;
        // The summon reply is tagged with the pack currently in the gacha tab, and then the dial
        // is told to stop rolling on this result.
        this.gachaResultVO.SummonPack = gachaItem.gachaData.SummonPack;
        SendNotification("vipsummondial_mediator_stop_roll", this.gachaResultVO);
        break;
      case NotificationConstants.NOTIF_CONFIRM_TARGET_GACHA_CARD_VIP:
        TargetGachaMarkedVO gachaMarkData = notification.Body as TargetGachaMarkedVO;
        VIPSwitchTabItem_Gacha gachaTabItem = (VIPSwitchTabItem_Gacha)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha);
        // Stored here as well as on the tab's data, so later gacha list replies can restore it.
        this.gachaTargetCard = gachaMarkData.targetCardVO;
        gachaTabItem.gachaData.VipGacha.targetCardVO = gachaMarkData.targetCardVO;
        gachaTabItem.updateGachaView();
        break;
      case NotificationConstants.NOTIF_VIP_EXCHANGE_REPLY:
        VIPSwitchTabItem_Gacha gachaTabItemEx = (VIPSwitchTabItem_Gacha)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha);
        // Announces the first reward card of the exchange pack, then redraws the exchange view
        // from the same pack.
        SendNotification(ModuleViews.VIP_GET_NEW_CARD,
                         new DeckItemVO[] {gachaTabItemEx.gachaData.ExchangePack.reward[0].card});
        gachaTabItemEx.exchangeView.SetContent(gachaTabItemEx.gachaData.ExchangePack);
        break;
      case NotificationConstants.VIP_GACHA_VIP_RETRY:
        DeckItemVO dvo = notification.Body as DeckItemVO;
        VIPProxy proxy = ApplicationFacade.Instance.RetrieveProxy(VIPProxy.NAME) as VIPProxy;
        // With no retries left, a plain error popup is shown. Otherwise the prompt names the card
        // and shows the remaining and maximum retries, and only confirming sends the retry with
        // the target card id, or an empty string when none is set.
        if (this.gachaResultVO.gachaRetryCount <= 0) {
          ConfirmationVO conVO1 = new ConfirmationVO(DataStr.getString("vip.gacha.text.errorText"), null, ConfirmationVO.TYPE_OK, null, false);
          SendNotification("showConfirmation", conVO1);
        } else {
          string info = string.Format(DataStr.getString("vip.gacha.text.popUpText"), DataStr.getString("card.name." + dvo.id));
          string count = string.Format(DataStr.getString("vip.gacha.btn.popUpTips"), this.gachaResultVO.gachaRetryCount, this.gachaResultVO.gachaRetryMaxCount);
          
          ConfirmationVO conVO2 = new ConfirmationVO(info, null, count, ConfirmationVO.TYPE_OKCANCEL, (ok)=> {
            if (ok) {
              VIPSwitchTabItem_Gacha gachaTabItem2 = (VIPSwitchTabItem_Gacha)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha);
              string targetCardStr = gachaTabItem2.gachaData.VipGacha.targetCardVO == null ? string.Empty : gachaTabItem2.gachaData.VipGacha.targetCardVO.id.ToString();
              proxy.VipGachaRetry(dvo, targetCardStr);
            }
          });
          SendNotification("showConfirmation", conVO2);
        }
        break;
      case NotificationConstants.NOTIF_VIP_GACHA_RETRY_REPLY:
        GachaResultVO gachaResultVO = notification.Body as GachaResultVO;
        // Copies only the retry-related fields onto the held summon result, keeping its
        // SummonPack, then broadcasts the merged result.
        this.gachaResultVO.drop = gachaResultVO.drop;
        this.gachaResultVO.gachaCanRetry = gachaResultVO.gachaCanRetry;
        this.gachaResultVO.gachaRetryCount = gachaResultVO.gachaRetryCount;
        this.gachaResultVO.gachaRetryMaxCount = gachaResultVO.gachaRetryMaxCount;
        this.gachaResultVO.retryInfo = gachaResultVO.retryInfo;
        SendNotification(NotificationConstants.NOTIF_VIP_GACHA_RETRY_UPDATE, this.gachaResultVO);
        break;

      default:
        break;
    }
  }

  public override void OnModuleSwitchedIn() {
    MainContainer.SetBackground("Bg/bg_deck");
    MainContainer.HideSideBar(true);
    // Level-up events are processed every time the module comes into view.
    PlayerInfoProxy.Instance().VIPLevelUpEventProcess();
    
    if (needRefresh) {
      needRefresh = false;
      VIPView.RefreshPlayerStatus();
      VIPProxy proxy = ApplicationFacade.Instance.RetrieveProxy(VIPProxy.NAME) as VIPProxy;
      proxy.GetVIPPacksList();
    }

    // 判断当前tab类型是否是gacha
    if (VIPView.TabsContainer.CurrentTabItem == VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha)) {
      // Reached only when the gacha tab is current, so its view is redrawn on each return to the
      // module.
      VIPSwitchTabItem_Gacha gachaTabItem = (VIPSwitchTabItem_Gacha)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha);
      gachaTabItem.updateGachaView();
    }
  }

  public override void OnModuleSwitchedOut() { }

  public void OnClose() {
    // Clears the screen mask before popping this module off the module stack.
    MainContainer.ShowScreenMask(false, false, false);
    Pop();
  }

  /// <summary>
  /// Decrements the exchange pack's timeLeft by one per tick and updates its label, only while the
  /// gacha tab is current and holds an exchange pack.
  /// </summary>
  protected void handleVipExchangeTick(long curTime) {
    if (VIPView.TabsContainer.CurrentTabItem != VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha)) {
      return;
    }
    VIPSwitchTabItem_Gacha gachaTabItem = (VIPSwitchTabItem_Gacha)VIPView.TabsContainer.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha);
    if (gachaTabItem.gachaData != null && gachaTabItem.gachaData.ExchangePack != null) {
      gachaTabItem.gachaData.ExchangePack.timeLeft--;      
      gachaTabItem.exchangeView.updateLeftTime(gachaTabItem.gachaData.ExchangePack.timeLeft);
      // Reaching exactly zero requests a fresh gacha list from the proxy; the equality check fires
      // only on the tick that lands on zero.
      if (gachaTabItem.gachaData.ExchangePack.timeLeft == 0) {
        // get VIP gacha list        
        VIPProxy proxy = ApplicationFacade.Instance.RetrieveProxy(VIPProxy.NAME) as VIPProxy;
        proxy.GetVIPGachaList();
      }
    }
  }
}
