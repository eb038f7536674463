/*
 * Connects the shop view to the game's proxies through notifications. When the shop list arrives,
 * it opens the view and fills it, and each purchase is routed through BuyItem. Purchase results,
 * user-info updates and slot-machine messages then refresh the view's items and title bar. Before
 * a purchase request is sent, BuyItemEntity checks the player's resource against the total price,
 * and a shortfall leads to payment, a chip-exchange dialog or an error message instead. The
 * needConfirm flag, set when the list arrives, decides whether buying asks first, and
 * slotMachineProxy is filled lazily by UpdateSlotMachinInfo for slot-machine shops.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

public class ShopMediator : ModuleMediator {
	public new const string NAME = "ShopMediator";
	public SlotMachineProxy slotMachineProxy = null;
    /// <summary>
    /// Set on each shop-list response to whether ShopView.openIdx is 2; when true, BuyItem asks for
    /// confirmation before buying.
    /// </summary>
    private bool needConfirm = false;

    public ShopMediator(ShopView view) : base(NAME, view) {
	}

	public override void OnRegister() {
		base.OnRegister();
	}

    /// <summary>
    /// Extends the base interests; each name added here has a case in HandleNotification.
    /// </summary>
    public override IList<string> ListNotificationInterests() {

        var retVal = base.ListNotificationInterests();
        retVal.Add(MessageConst.RESP_GET_SHOP_LIST_OK);
        retVal.Add(NotifyConst.FTE_COMPLETE_FTE);
        retVal.Add(MessageConst.RESP_ITEMPROXY_BUY_ITEM_OK);
        retVal.Add(MessageConst.MODULE_OPEN_INVENTORY);
        retVal.Add(MessageConst.USERINFO_UPDATE);
        retVal.Add(MessageConst.MODULE_SLOTMACHINE_SHOP);
        retVal.Add(MessageConst.BUY_ITEM);
        retVal.Add(MessageConst.REFRESH_SHOP_ITEM_PURCHASELIMIT);
        return retVal;
    }

    private static Dictionary<string, int> shopNoticeDic;

    private static Action<int> setStateAction;


    public override string GetModuleName() {
        return ModuleDefinition.MODULE_SHOP;
    }

    /// <summary>
    /// The exchange-shop tip and the inventory side-bar tip are only turned on here, never off, and
    /// only when their flags are set.
    /// </summary>
    public override void OnModuleSwitchedIn() {
        MainContainer.SetBackground(SharedBackgrounds.BACKGROUND_DECK);

        PlayerPrefsProxy playerPrefPxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;

        if(playerPrefPxy.IsExchangeshopUpdate) {
            shopView.exchangeShopUpdateTip.SetActive(true);
        }

        if(PlayerInfoProxy.GetPlayerInfo().globalPackChanged) {
            SendNotification(MessageConst.SET_SIDE_BAR_TIP, new SideButtonTipVO(SideButtonID.INVENTORY));
        }
    }

    /// <summary>
    /// Hides the side tool bar tip and releases the equipment assets from the pool when leaving the
    /// shop.
    /// </summary>
    public override void OnModuleSwitchedOut() {
        base.OnModuleSwitchedOut();
        SendNotification(MessageConst.HIDE_SIDE_TOOL_BAR_TIP);
        AssetPool.Instance.Release(AssetPoolId.EQUIPMENT);
    }

    public override void HandleNotification(PureMVC.Interfaces.INotification notification) {		
        base.HandleNotification(notification);
        switch(notification.Name) {
            case NotifyConst.FTE_COMPLETE_FTE:
                // When the first-time experience completes, the item manifest is requested for the
                // current uid and world.
                ItemProxy itemProxy2 = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
                itemProxy2.GetItemsManifest(ApplicationVO.uid, ApplicationVO.world);
                break;

            case MessageConst.RESP_GET_SHOP_LIST_OK:
                ItemsVO itemsVO = notification.Body as ItemsVO;
                // Set before the content is bound, so every BuyItem callback from this content
                // sees the value for this opening.
                needConfirm = ShopView.openIdx == 2;
                Push();

                // Content binding waits for the callback given to OpenShopView; the title bar is
                // refreshed with its panel only on this first fill.
                shopView.OpenShopView(() => {
                    shopView.SetContent(itemsVO, BuyItem);
                    UpdateSlotMachinInfo();
                    UpateShopViewTopBar(true);
                });
                break;

            case MessageConst.RESP_ITEMPROXY_BUY_ITEM_OK:
                // A purchase result arriving while the shop is not active in the hierarchy leaves
                // the view untouched and shows no success message.
                if(!shopView.gameObject.activeInHierarchy) {
                    break;
                }
                ItemVO[] items = notification.Body as ItemVO[];
                shopView.RefreshUI(items);
                UpateShopViewTopBar(false);

                ConfirmationVO vo = new ConfirmationVO(DataStr.getString("item.buySuccess"), null, ConfirmationVO.LEVEL_INFO);
                SendNotification(MessageConst.SHOW_CONFIRMATION, vo);
                break;
            case MessageConst.MODULE_OPEN_INVENTORY:
                ModuleStackProxy stackPrxy = ApplicationFacade.Instance.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
                ItemProxy itemPrxy = ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
                // The inventory opens with argument 2 when the shop is on top of the module stack
                // and with 1 otherwise.
                if(stackPrxy.PeekModule() == ModuleDefinition.MODULE_SHOP) {
                    itemPrxy.OpenInventory(2);
                } else {
                    itemPrxy.OpenInventory(1);
                }
                break;

            case MessageConst.USERINFO_UPDATE:
                ModuleStackProxy stackPrxy2 = ApplicationFacade.Instance.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
                // Top-bar refresh is skipped unless the shop is the top module.
                if(stackPrxy2.PeekModule() != ModuleDefinition.MODULE_SHOP) {
                    break;
                }
                UpateShopViewTopBar(false);

                break;
            case MessageConst.MODULE_SLOTMACHINE_SHOP: {
                    SlotMachineVO sVo = notification.Body as SlotMachineVO;
                    bool sMainTypeShop;
                    // If the notification type is null or not "true"/"false", TryParse leaves
                    // sMainTypeShop false, so no success message or item refresh happens, but the
                    // slot-machine data and top bar still update.
                    bool.TryParse(notification.Type, out sMainTypeShop);
                    if(sMainTypeShop) {
                        ConfirmationVO vo3 = new ConfirmationVO(DataStr.getString("item.buySuccess"), string.Empty, ConfirmationVO.LEVEL_INFO);
                        SendNotification(MessageConst.SHOW_CONFIRMATION, vo3);
                        shopView.RefreshUI(null);
                    }
                    shopView.slotMachineVo = sVo;
                    UpateShopViewTopBar(false);
                }
                break;
            case MessageConst.BUY_ITEM:
                // Requests whose body is not a BuyItem, or that arrive while the shop is inactive,
                // are dropped.
                if(shopView.gameObject.activeInHierarchy && notification.Body is BuyItem) {
                    BuyItem buyItem = notification.Body as BuyItem;
                    BuyItem(buyItem.shopVo, buyItem.buyCount);
                }
                break;
            case MessageConst.REFRESH_SHOP_ITEM_PURCHASELIMIT:
                if(shopView.gameObject.activeInHierarchy) {
                    shopView.RefreshShopPurchaseLimit(notification.Body as ShopItemBuyVo);
                }
                break;
        }
    }

    /// <summary>
    /// Boss tokens are updated before the title bar redraws; refreshPanel is true only when the
    /// shop content is first set.
    /// </summary>
    protected void UpateShopViewTopBar(bool refreshPanel = true) {
        ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
        itemProxy.UpdateBossToken();
        shopView.RefreshTitleBar(refreshPanel);
    }

	public ShopView shopView {
		get { return ViewComponent as ShopView; }
	}

    private void BuyItem(ShopVO itemData, int count) {
        if(needConfirm) {
            // The purchase runs only if the confirmation callback reports true; declining does
            // nothing further.
            ConfirmationVO vo = new ConfirmationVO(DataStr.getString("common.buynow"), null, 3, (flag) => {
                if(flag) {
                    BuyItemEntity(itemData, count);
                }
            });
            ApplicationFacade.Instance.SendNotification(MessageConst.SHOW_CONFIRMATION, vo);
        } else {
            BuyItemEntity(itemData, count);
        }
    }

    private void BuyItemEntity(ShopVO itemData, int count) {
        // Total cost is sale price times count, e.g. 50 × 3 = 150, compared with the player's
        // amount of the item's cost resource.
        int price = itemData.GetPriceSale() * count;
        PlayerInfoProxy playerInfoPrxy = ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;
        int resource = playerInfoPrxy.GetResoureByItemCost(itemData.itemCost);
        if(resource < price) {
            // On a shortfall, cost tags marked as payment open the payout flow; slot-machine shops
            // offer buying chips instead; anything else shows an error message. No purchase
            // request is sent in any of these cases.
            if(itemData.itemCost.IsCostTagPayment()) {
                PaymentProxy paymentProxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
                paymentProxy.Payouts();
            } else if(shopView.isSlotMachineShop) {
                BuyMultiItemMessageVO vo = new BuyMultiItemMessageVO(10129, 1, MessageConst.RESP_ITEMPROXY_BUY_ITEM_OK);
                // The dialog allows from 1 up to the remaining exchanges, e.g. max 10 with 4 used
                // gives 6, and the message reads like "label : 4 / 10".
                vo.maxBuyCount = slotMachineProxy.MVo.maxExchangeToJetonCount - slotMachineProxy.MVo.exchangeToJeton;
                vo.minBuyCount = 1;
                vo.buyEvent = (i) => ((ApplicationFacade.Instance.RetrieveProxy(SlotMachineProxy.NAME)) as SlotMachineProxy).BuyJeton(i, true, true);
                vo.showMessage = DataStr.getString("casino.number.chips") + " : " + slotMachineProxy.MVo.exchangeToJeton.ToString() + " / " + slotMachineProxy.MVo.maxExchangeToJetonCount.ToString();
                ApplicationFacade.Instance.SendNotification(NotifyConst.SHOW_BUY_MULTI_ITEM, vo);
            } else {
                ConfirmationVO vo = new ConfirmationVO(DataStr.getString("error.10335"), string.Empty,
                        ConfirmationVO.LEVEL_INFO);
                ApplicationFacade.Instance.SendNotification(MessageConst.SHOW_CONFIRMATION, vo);
            }
            return;
        }

        // The screen mask goes up before the id lookup, so it is also shown on the gem path that
        // returns early below.
        MainContainer.ShowScreenMask(true, false, false);
        // ItemVO and GuildItemVO supply itemId, ExchangeItemVO supplies exchangeId; any other
        // ShopVO type keeps id 0.
        int id = 0;
        if(itemData is ItemVO) {
            id = (itemData as ItemVO).itemId;
        } else if(itemData is GuildItemVO) {
            id = (itemData as GuildItemVO).itemId;
        } else if(itemData is ExchangeItemVO) {
            id = (itemData as ExchangeItemVO).exchangeId;
        }
        if(shopView.isSlotMachineShop) {
            ExchangeItemVO tmpVo = itemData as ExchangeItemVO;
            // In a slot-machine shop, exchange items whose reward subtype counts as slot-machine
            // gems are bought as chips through BuyJeton rather than ItemProxy.
            if(tmpVo != null && tmpVo.reward != null && tmpVo.reward.extra != null && SlotMachineProxy.IsSlotMachineGems(tmpVo.reward.extra.subtype)) {
                slotMachineProxy.BuyJeton(count, false, true);
                return;
            }
        }
        ItemProxy itemPrxy = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
        // The shop index is sent along with the id and count.
        itemPrxy.BuyItems(id, count, itemData.shopIndex);

    }

    /// <summary>
    /// The proxy is looked up only the first time a slot-machine shop is filled; afterwards the
    /// cached one asks the server for fresh info.
    /// </summary>
    private void UpdateSlotMachinInfo() {
        if(shopView.isSlotMachineShop) {
            if(slotMachineProxy == null) {
                slotMachineProxy = ApplicationFacade.Instance.RetrieveProxy(SlotMachineProxy.NAME) as SlotMachineProxy;
            }
            slotMachineProxy.UpdateInfoServer();
        }
    }

    /// <summary>
    /// Coming back from another module reloads the item content without requesting a new shop list.
    /// </summary>
    public override void OnModuleReturned(string lastModule) {
        base.OnModuleReturned(lastModule);
        shopView.RefreshShopItemContent();
    }
}
