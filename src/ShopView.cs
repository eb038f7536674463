/*
 * Runs a shop screen with several tabs. OpenShopView builds pooled ShopItem rows for each
 * ShopItemType and records the UIWrapContent of each panel in arr_warpContent. SetContent then
 * splits an ItemsVO into per-ShopType ShopVO lists, picks the tab and binds the list to those
 * recycled rows; the exchange-card tab is the exception and goes through exchangeShopTable
 * instead. The static openIdx picks the shop family and must be set before OpenShopView, because
 * it decides which row pools get built. The static focusId names an item to scroll to once content
 * arrives. SetShopVoList indexes arr_warpContent directly, so the creation coroutine has to finish
 * before SetContent runs.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using PrideRo;
using DG.Tweening;
using Fabric;


/// <summary>
/// Also keeps the title bar's currency labels current and opens buy or confirmation dialogs from
/// the currency buttons.
/// </summary>
public class ShopView : MonoBehaviour {
    #region items
    public ShopItem itemPrefab;
    public ExchangeShopItem exItemPrefab;
    public ExchangeShopItem exCardPrefab;
    public GuildShopItem guildItemPrefab;

    public UITable itemTable;
    public UITable exchangeTable;
    public UITable guildTable;
    public UITable cardTable;
    public UITable slotMachinetTable;

    public UILabel goldCount;
    public UILabel fpCount;
    public UILabel towerTokenCount;
    public UILabel featCount;
    public UILabel lab_jetonCount;
    public UILabel lab_playerBattleCoinCount;

    public UILabel lab_tipsMessage;

    public UIDraggablePanel dragPanel_0;
    public UIDraggablePanel dragPanel_1;
    public UIDraggablePanel dragPanel_2;
    public UIDraggablePanel dragPanel_3;
    public UIDraggablePanel dragPanel_4;

    public GameObject clicked1;
    public GameObject clicked2;
    public GameObject clicked3;
    public GameObject clicked4;
    public GameObject clicked5;
    public GameObject clickedDuelCoin;

    public GameObject[] goTabs;
    public ToggleButton[] toggleButtons;

    public GameObject exchangeShopUpdateTip;

    protected int lastIndex = -1;
    protected bool[] reposFlag = new bool[5];

    public GameObject[] normalShop;
    public GameObject[] guildShop;
    public GameObject[] slotMachineShop;
    public GameObject[] playerBattleShop;

    private List<ShopVO> shopItemList;
    /// <summary>
    /// Row in the slot-machine list whose reward subtype passes SlotMachineProxy.IsSlotMachineGems.
    /// It is found once and kept, so that RefreshSlotMachineTitleBar can cap its baseMax each time.
    /// </summary>
    private ShopItem slotmachine_gemsItem;
    /// <summary>
    /// Read as a ShopType. SetContent, the visibility properties and CreateShopItem all read it, so
    /// it has to hold the wanted shop before OpenShopView and SetContent are called.
    /// </summary>
    public static int openIdx = 0;

    public SlotMachineVO slotMachineVo;

    [HeaderAttribute ("New Shop View")]
    public GameObject[] arr_shopItemRoot;

    /// <summary>
    /// Keyed by (int)ShopItemType and filled only by IE_CreateShopItem when it adds rows; indexing
    /// a type whose pool was never built throws KeyNotFoundException.
    /// </summary>
    Dictionary<int, UIWrapContent> arr_warpContent;
    #endregion

    #region new options
    public GameObject shopToggleGO;

    /// <summary>
    /// Tab currently on screen; it can differ from openIdx inside the normal family, which has
    /// three tabs.
    /// </summary>
    ShopType curShopType = ShopType.Normal;

    /// <summary>
    /// Display data per ShopType. SetShopVoList clears and refills an existing list rather than
    /// replacing it.
    /// </summary>
    Dictionary<ShopType, List<ShopVO>> dic_shopItemVos;

    /// <summary>
    /// Pooled rows keyed by (int)ShopItemType; GetShopItemList creates the dictionary on first use.
    /// </summary>
    Dictionary<int, List<ShopItem>> dic_shopItem;

    #endregion

    /// <summary>
    /// Item id to bring into view after the next SetContent; FindFocusItem sets it back to -1 after
    /// a single search.
    /// </summary>
    public static int focusId = -1;
    /// <summary>
    /// Position of the focused item within its tab's list, used once by MoveToForcus and then reset
    /// to -1.
    /// </summary>
    private int focusInContentIndex = -1;
    protected bool isGuildShop { get { return openIdx == (int)ShopType.Guilde; } }
    public bool isSlotMachineShop { get { return openIdx == (int)ShopType.SlotMachine; } }

    /// <summary>
    /// Normal, ExchangeItem and ExchangeCrad are one shop family that shares one set of GameObjects
    /// and pools.
    /// </summary>
    bool IsNoramlShop
    {
        get
        {
            ShopType type = (ShopType)openIdx;
            return type == ShopType.Normal || type == ShopType.ExchangeItem || type == ShopType.ExchangeCrad;           
        }
    }
    /// <summary>
    /// Hooks up only the buttons that are assigned. The VO dictionary is created here so that it
    /// exists before SetContent fills it.
    /// </summary>
    private void Awake()
    {
        if ( clicked1 != null )
        {
            UIEventListener.Get( clicked1 ).onClick = OnClick1;
        }
        if ( clicked2 != null )
        {
            UIEventListener.Get( clicked2 ).onClick = OnClick2;
        }
        if ( clicked3 != null )
        {
            UIEventListener.Get( clicked3 ).onClick = OnClick3;
        }
        if ( clicked4 != null )
        {
            UIEventListener.Get( clicked4 ).onClick = OnClick4;
        }
        if ( clicked5 != null )
        {
            UIEventListener.Get(clicked5).onClick = OnJetonClick;
        }
        if (clickedDuelCoin != null)
        {
            // Opens the multi-buy dialog for item 10148 with a count of 1; RefreshTitleBar shows
            // the owned count of the same item on the duel shop.
            UIEventListener.Get(clickedDuelCoin).onClick = (GameObject go) =>
            {
                ApplicationFacade.Instance.SendNotification("show_buy_multi_item", new BuyMultiItemMessageVO(10148, 1, "buy_item_ok"));
            };
        }
        // Must exist before SetContent, since GetShopItemVoList and SetShopItemVoList read it
        // without a null check.
        dic_shopItemVos = new Dictionary<ShopType, List<ShopVO>>();
    }

    /// <summary>
    /// The gold, friend point, feat and tower token labels are always rewritten from
    /// PlayerInfoProxy. The slot-machine and duel labels are rewritten only when those shops are
    /// active. With refreshPanel true the scroll panels are also reset to their start.
    /// </summary>
    public void RefreshTitleBar( bool refreshPanel = true )
    {
        if (isSlotMachineShop)
        {
            RefreshSlotMachineTitleBar();
        }
        if (curShopType == ShopType.DuelShop)
        {
            var configProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
            if (configProxy != null)
            {
                var itemVo = configProxy.FindItem(10148);

                if (itemVo != null)
                {
                    lab_playerBattleCoinCount.text = itemVo.itemCount.ToString();
                }
            }
        }

        goldCount.text = PlayerInfoProxy.GetPlayerInfo().gold.ToString();
        fpCount.text = PlayerInfoProxy.GetPlayerInfo().friendPoint.ToString();
        featCount.text = PlayerInfoProxy.GetPlayerInfo().feat.ToString();
        PrideRo.Utils.SetLabel(towerTokenCount, PlayerInfoProxy.GetPlayerInfo().towerToken.ToString());

        if ( refreshPanel )
        {
            DragPanelResetPosition();
        }
    }
    /// <summary>
    /// Returns early if the exchange-item pool the slot machine uses has not been built. With no
    /// slotMachineVo the tips line is cleared and the gem cap is left alone.
    /// </summary>
    private void RefreshSlotMachineTitleBar()
    {
        var itemsList = GetShopItemList(GetShopItemType(ShopType.SlotMachine));
        if (itemsList == null)
        {
            return;
        }
        var itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        // The owned count of item 10129 goes into the jeton label.
        var itemVo = itemProxy.FindItem(10129);
        if (itemVo != null)
        {
            lab_jetonCount.text = itemVo.itemCount.ToString();
        }
        if (slotMachineVo == null)
        {
            lab_tipsMessage.text = string.Empty;
            return;
        }
        lab_tipsMessage.text = DataStr.getString("casino.number.Gems") + " : " + slotMachineVo.exchangeToGem.ToString() + " / " + slotMachineVo.maxExchangeToGemCount.ToString();
        if (slotmachine_gemsItem == null)
        {
            // Every row is cast to ExchangeShopItem, since the slot-machine shop maps to the
            // ExchangeItem pool built from exItemPrefab.
            slotmachine_gemsItem = itemsList.Find((item) => {
                var exchangeitem = item as ExchangeShopItem;
                var exchangeData = exchangeitem.exchangeData;
                if (exchangeData != null)
                {
                    var reward = exchangeData.reward;
                    if (reward != null)
                    {
                        var extra = reward.extra;
                        if (extra != null)
                        {
                            return SlotMachineProxy.IsSlotMachineGems(extra.subtype);
                        }
                    }
                }
                return false;
            });
        }
        if (slotmachine_gemsItem != null)
        {
            // Remaining gem exchanges, with a floor of 1. For example, a maximum of 10 with 7 used
            // gives 3, and 10 used gives 0, which is clamped to 1.
            var baseMax = Mathf.Max(slotMachineVo.maxExchangeToGemCount - slotMachineVo.exchangeToGem, 1);
            slotmachine_gemsItem.baseMax = baseMax;
        }
    }
    /// <summary>
    /// Flags the panels and the current table to lay out again. The scrollbar reset is deferred
    /// through FPSDisplay.SetTimeout(50, ...) so that it runs after that layout pass.
    /// </summary>
    private void DragPanelResetPosition()
    {
        dragPanel_0.resetPosition = true;
        dragPanel_1.resetPosition = true;
        dragPanel_2.resetPosition = true;
        dragPanel_3.resetPosition = true;

        UITable table = GetDragPanelTable( GetShopItemType( curShopType ) );
        if ( table != null )
        {
            table.repositionNow = true;
        }

        FPSDisplay.SetTimeout( 50, ()=>
            {
                arr_warpContent[(int)GetShopItemType(curShopType)].ResetScrollBar();
            } );
    }

    /// <summary>
    /// Redraws the visible rows from the data they already hold; the passed items are not read.
    /// </summary>
    public void RefreshUI( ItemVO[] items )
    {
        RefreshShopItemContent();
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification( "menu_option_go_home" );
    }

    private void RefreshOne( ItemVO newData )
    {
        var items = GetCurrentShopItemList();
        foreach ( var item in items )
        {
            if ( !item.gameObject.activeInHierarchy || item.Data == null )
            {
                continue;
            }

            if ( item.Data.GetItemId() == newData.itemId )
            {
                item.Data = newData;
                break;
            }
        }
    }

    public void OnClick1( GameObject obj )
    {
        var confirmationVO = new ConfirmationVO( DataStr.getString( "chrome.gold.confirmation" ), string.Empty, 1 );
        ApplicationFacade.Instance.SendNotification( "showConfirmation", confirmationVO );
    }

    public void OnClick2( GameObject obj )
    {
        var confirmationVO = new ConfirmationVO( DataStr.getString( "chrome.charm.confirmation" ), string.Empty, 1 );
        ApplicationFacade.Instance.SendNotification( "showConfirmation", confirmationVO );
    }

    public void OnClick3( GameObject obj )
    {
        var confirmationVO = new ConfirmationVO( DataStr.getString( "chrome.bossToken.confirmation" ), string.Empty, 1 );
        ApplicationFacade.Instance.SendNotification( "showConfirmation", confirmationVO );
    }
    public void OnClick4( GameObject obj )
    {
        var confirmationVO = new ConfirmationVO( DataStr.getString( "gvg.tips.exploit" ), string.Empty, 1 );
        ApplicationFacade.Instance.SendNotification( "showConfirmation", confirmationVO );
    }
    /// <summary>
    /// When exchanges remain, opens a multi-buy dialog capped at the remaining count. For example,
    /// a maximum of 20 with 5 used allows 1 to 15. The chosen count goes to
    /// SlotMachineProxy.BuyJeton. Once the cap is reached, only an error confirmation is shown.
    /// </summary>
    public void OnJetonClick(GameObject go)
    {
        if (slotMachineVo.exchangeToJeton < slotMachineVo.maxExchangeToJetonCount){
            var msgbuyVo = new BuyMultiItemMessageVO(10129, 1, "buy_item_ok");
            msgbuyVo.maxBuyCount = slotMachineVo.maxExchangeToJetonCount - slotMachineVo.exchangeToJeton;
            msgbuyVo.minBuyCount = 1;
            msgbuyVo.buyEvent = (i) =>  { 
                var proxy = ApplicationFacade.Instance.RetrieveProxy("SlotMachineProxy") as SlotMachineProxy;
                proxy.BuyJeton(i, true, true);
            };
            msgbuyVo.showMessage = DataStr.getString("casino.number.chips") + " : " + slotMachineVo.exchangeToJeton.ToString() + " / " + slotMachineVo.maxExchangeToJetonCount.ToString();
            ApplicationFacade.Instance.SendNotification("show_buy_multi_item", msgbuyVo);
        }
        else
        {
            var confirmationVO = new ConfirmationVO(DataStr.getString("error.10858"), string.Empty, 1);
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
        }
    }

    /// <summary>
    /// Toggles also report false when they are unchecked; only the checked call switches the tab.
    /// </summary>
    public void OnTabNormalCheck( bool check )
    {
        if ( check == false )
        {
            return;
        }

        SwitchToTab( ShopType.Normal );
    }

    public void OnTabExchangeCheck( bool check )
    {
        if ( check == false )
        {
            return;
        }
        SwitchToTab( ShopType.ExchangeItem );
        // Opening the exchange tab clears the stored "updated" flag and hides its badge.
        var playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        playerPrefsProxy.IsExchangeshopUpdate = false;
        exchangeShopUpdateTip.SetActive(false);

    }

    public void OnTabGuildCheck( bool check )
    {
        if ( check == false )
        {
            return;
        }
        SwitchToTab( ShopType.Guilde );
    }

    public void OnTabSlotMachineCheck(bool check)
    {
        if (check == false)
        {
            return;
        }
        SwitchToTab(ShopType.SlotMachine);
    }

    public void OnTabDuelCheck(bool check)
    {
        if (check == false)
        {
            return;
        }
        SwitchToTab(ShopType.DuelShop);
    }

    public void OnTabCardCheck( bool check )
    {
        if ( check == false )
        {
            return;
        }
        SwitchToTab( ShopType.ExchangeCrad );
    }

    /// <summary>
    /// firstIn makes the first card-tab fill pass false to exchangeShopTable.SetContent. The old
    /// view is shown until a card tab is chosen.
    /// </summary>
    public void OpenShopView( Action callback )
    {
        firstIn = true;
        ChangeShopView( false );
        StartCoroutine( IE_InitShopView( callback ) );
    }

    /// <summary>
    /// Moves the view far off-screen and shows the connecting indicator while rows are built one
    /// per frame, so the half-built list cannot be seen. The callback runs after the rows exist.
    /// One more frame passes before the view is restored and the screen adapters lay out again.
    /// </summary>
    IEnumerator IE_InitShopView( Action callback )
    {
        var oripos = transform.localPosition;
        transform.localPosition = Vector3.one * 9999f;
        MainContainer.ShowConnecting( true );
        yield return StartCoroutine( CreateShopItem( SHOP_ITEM_CREATE_COUNT ) );
        if ( callback != null )
        {
            callback();
        }
        yield return null;
        shopToggleGO.gameObject.SetActive( true );
        transform.localPosition = oripos;
        MainContainer.ShowConnecting( false );

        foreach ( var tmp in screenAdapters )
        {
            tmp.repositionNow = true;
        }
    }

    /// <summary>
    /// The active shop is taken from openIdx. For the normal family, both exchange tabs come from
    /// the same exchangeItems array and are split by whether each entry carries a card.
    /// </summary>
    public void SetContent( ItemsVO itemVO, ShopItem.BuyHandle buyHandle )
    {
        curShopType = (ShopType)openIdx;

        switch (curShopType)
        {
            case ShopType.Guilde:
                SetShopVoList(ShopType.Guilde, itemVO.guildItems);
                break;
            case ShopType.SlotMachine:
                SetShopVoList(ShopType.SlotMachine, itemVO.slotMachineItems);
                break;
            case ShopType.DuelShop:
                SetShopVoList(ShopType.DuelShop, itemVO.duelShop);
                break;
            default:
                SetShopVoList(ShopType.Normal, itemVO.items, (shopVo) =>
                {
                    // The normal tab keeps only entries whose tag is not 0.
                    return !(shopVo.tag == 0);
                });

                SetShopVoList(ShopType.ExchangeItem, itemVO.exchangeItems, (shopVo) =>
                {
                    return !IsExchangeCardItem(shopVo);
                });

                // Sorts exchangeItems in place between the two splits. The exchange-item list
                // keeps the incoming order, while the card list is built in sorted order.
                SortExchangeCardByCost(itemVO.exchangeItems);

                SetShopVoList(ShopType.ExchangeCrad, itemVO.exchangeItems, (shopVo) =>
                {
                    return IsExchangeCardItem(shopVo);
                });
                break;
        }
        
        // The focused item may be found in the other exchange tab, which then replaces openIdx.
        if (focusId > 0)
        {
            openIdx = (int)FindFocusItem((ShopType)openIdx, focusId, ref focusInContentIndex, false);
        }

        SetShopGameObjectEnable((ShopView.ShopType)openIdx);

        int index = openIdx;

        // Tab objects and toggle buttons are indexed by ShopType value, so toggleButtons needs at
        // least as many entries as goTabs.
        for ( int i = 0; i < goTabs.Length; i++ )
        {
            goTabs[i].SetActive( i == index );
            toggleButtons[i].isChecked = (i == index);
        }

        SwitchToTab( (ShopView.ShopType)openIdx, true);
    }

    /// <summary>
    /// A null array gives an empty list; a predicate that returns false drops the entry. The wrap
    /// content's item count is set to match afterwards. SlotMachine and DuelShop map to the
    /// ExchangeItem wrap content, so they share it with the exchange tab.
    /// </summary>
    private void SetShopVoList( ShopType type, ShopVO[] vo, Func<ShopVO, bool> predicate = null)
    {
        List<ShopVO> voList = GetShopItemVoList(type);
        if ( voList == null )
        {
            voList = new List<ShopVO>();
        }
        else
        {
            voList.Clear();
        }
        if ( vo != null )
        {
            for ( int i = 0; i < vo.Length; i++ )
            {
                if (predicate != null)
                {
                    if (!predicate(vo[i]))
                    {
                        continue;
                    }
                }
                voList.Add(vo[i]);
            }
        }       
        SetShopItemVoList( type, voList );
        arr_warpContent[(int)GetShopItemType( type )].SetMaxCountent( voList.Count );
    }

    /// <summary>
    /// Visibility comes from openIdx through the family properties, so each group shows only for
    /// its own shop family.
    /// </summary>
    private void SetShopGameObjectEnable(ShopType shopType)
    {
        for ( int i = 0; i < normalShop.Length; i++ )
        {
            normalShop[i].SetActive( IsNoramlShop);
        }
        for ( int i = 0; i < guildShop.Length; i++ )
        {
            guildShop[i].SetActive( isGuildShop);
        }
        for (int i = 0; i < slotMachineShop.Length; i++)
        {
            slotMachineShop[i].SetActive(isSlotMachineShop);
        }
        var isPlayerBattle = openIdx == (int)ShopType.DuelShop;
        for (int i = 0; i < playerBattleShop.Length; i++)
        {
            playerBattleShop[i].SetActive(isPlayerBattle);
        }
    }

    /// <summary>
    /// An entry counts as a card only if it is an ExchangeItemVO with a non-null card.
    /// </summary>
    private bool IsExchangeCardItem(ShopVO shopVo)
    {
        if ( !(shopVo is ExchangeItemVO) )
        {
            return false;
        }
        var exShopVo = shopVo as ExchangeItemVO;
        return exShopVo.card != null;
    }

    /// <summary>
    /// The values index arr_shopItemRoot, arr_warpContent and dic_shopItem.
    /// </summary>
    public enum ShopItemType
    {
        None = -1,
        NormalItem = 0,
        ExchangeItem,
        ExchangeCard,
        GuildItem,
    }

    /// <summary>
    /// The values are the tab indexes used for goTabs, toggleButtons and openIdx.
    /// </summary>
    public enum ShopType
    {
        Normal = 0,
        ExchangeItem = 1,
        Guilde = 2,
        ExchangeCrad = 3,
        SlotMachine = 4,
        DuelShop = 5,
        None = -1,
    }

    /// <summary>
    /// The card tab fills exchangeShopTable in the new view; every other tab binds pooled rows in a
    /// coroutine.
    /// </summary>
    private void SwitchToTab( ShopType type, bool forceSet = false )
    {
        curShopType = type;
        ChangeShopView( curShopType == ShopType.ExchangeCrad );

        if (curShopType == ShopType.ExchangeCrad )
        {
            var vos = GetShopItemVoList( ShopType.ExchangeCrad );
            exchangeShopTable.SetContent( vos.ToArray(), !firstIn );
            firstIn = false;
        }
        else
        {
            StartCoroutine( SetShopItemContent( type, forceSet ) );
            
        }
    }

    /// <summary>
    /// When forceSet is true or the list sits at index 0, rows are rebound from the start. For
    /// example, 7 rows and 3 entries bind rows 0 to 2 and hide rows 3 to 6 with null data.
    /// Otherwise the rows keep the data that scrolling gave them and are only refreshed. The focus
    /// move waits a frame so the new layout is in place.
    /// </summary>
    IEnumerator SetShopItemContent(ShopType shopType, bool forceSet)
    {
        ShopItemType itemType = GetShopItemType(shopType);
        SetDragPanelEnable(itemType);

        var voList = GetShopItemVoList(shopType);
        var itemList = GetShopItemList(itemType);

        if (itemList == null)
        {
            yield break;
        }

        arr_warpContent[(int)GetShopItemType(shopType)].UpdateScrollBar();
        bool isSet = forceSet || arr_warpContent[(int)itemType].GetCurIndex() == 0;
        if (isSet)
        {
            int voCount = voList == null ? 0 : voList.Count;
            ShopItem itemTmp = null;
            for (int i = 0, cnt = itemList.Count; i < cnt;i++)
            {
                itemTmp = itemList[i];
                itemTmp.gameObject.SetActive(i < voCount);
                if (i < voCount)
                {
                    ShowItemOwnNumber(itemTmp);
                    itemTmp.SetContent(voList[i]);
                }
                else
                {
                    itemTmp.SetContent(null);
                }
            }
        }
        else
        {
            RefreshShopItemContent(itemType);
        }


        yield return null;

        // Index 0 is already in view, so only a later index triggers a scroll.
        if (focusInContentIndex > 0)
        {
            MoveToForcus();
        }
        
    }
        
    /// <summary>
    /// Only the exchange, slot-machine and duel tabs touch the flag, and their rows come from the
    /// ExchangeShopItem prefab. The exchange tab shows the owned count; the other two hide it.
    /// </summary>
    private void ShowItemOwnNumber( ShopItem shopItem )
    {
        switch ( curShopType )
        {
        case ShopType.ExchangeItem:
                (shopItem as ExchangeShopItem).ShowOwnNumber = true;
            break;
        case ShopType.SlotMachine:
        case ShopType.DuelShop:
                (shopItem as ExchangeShopItem).ShowOwnNumber = false;
            break;
        }
    }

    /// <summary>
    /// Scrolls at most once per focus request, because the index is cleared after use.
    /// </summary>
    private void MoveToForcus()
    {
        if ( focusInContentIndex >= 0 )
        {
            arr_warpContent[(int)GetShopItemType( curShopType )].GotoIndex( focusInContentIndex);
            focusInContentIndex = -1;
        }
    }

    /** Find focus item , will run recursive if not found**/
    private ShopType FindFocusItem( ShopType curShopType, int focusId , ref int targetIndex, bool forceExit = false )
    {
        if ( focusId <= 0 )
        {
            targetIndex = -1;
            return curShopType;
        }
        ShopType preShopType = curShopType;
        List<ShopVO> voList = GetShopItemVoList( curShopType );
        targetIndex = voList.FindIndex( (data) =>
        {
            return data.GetItemId() == focusId;
        } );

        if ( curShopType == ShopType.ExchangeItem || curShopType == ShopType.ExchangeCrad )
        {
            if ( targetIndex < 0 && !forceExit)
            {
                return FindFocusItem( curShopType == ShopType.ExchangeItem ? ShopType.ExchangeCrad : ShopType.ExchangeItem, focusId, ref targetIndex, true );
            }
        }

        ShopView.focusId = -1;
        return preShopType;
    }

    public void RefreshShopItemContent()
    {
        if ( curShopType == ShopType.ExchangeCrad)
        {
            exchangeShopTable.RefreshContent();
        }
        else
        {
            RefreshShopItemContent( GetShopItemType( curShopType ) );
        }
    }

    /// <summary>
    /// Does nothing if the pool for that type was never built.
    /// </summary>
    private void RefreshShopItemContent( ShopItemType itemType )
    {
        List<ShopItem> itemList = GetShopItemList( itemType );
        if ( itemList == null )
        {
            return;
        }
        for ( int i = 0; i < itemList.Count; i++ )
        {
            itemList[i].RefreshContent();
        }
    }

    /// <summary>
    /// Called by the wrap content when a recycled row moves to a new data index; it binds the entry
    /// at that index in the current tab's list.
    /// </summary>
    private void OnItemMoved( GameObject go, int index )
    {
        ShopItem item = go.GetComponent<ShopItem>();
        if ( item != null )
        {
            item.SetContent( GetShopItemVoList( curShopType )[index] );
        }
    }

    private void SetShopItemList( ShopItemType type, List<ShopItem> list )
    {
        int key = (int)type;
        if ( dic_shopItem.ContainsKey( key ) )
        {
            dic_shopItem[key] = list;
        }
        else
        {
            dic_shopItem.Add( key, list );
        }
    }

    private List<ShopItem> GetCurrentShopItemList()
    {
        return GetShopItemList( GetShopItemType( curShopType ) );
    }
    /// <summary>
    /// Returns null when no pool exists for the type.
    /// </summary>
    private List<ShopItem> GetShopItemList( ShopItemType type )
    {
        if ( dic_shopItem == null )
        {
            dic_shopItem = new Dictionary<int, List<ShopItem>>();
        }
        int key = (int)type;
        return dic_shopItem.ContainsKey( key ) ? dic_shopItem[key] : null;
    }

    private void SetShopItemVoList(ShopType type, List<ShopVO> list )
    {
        if ( dic_shopItemVos.ContainsKey( type ) )
        {
            dic_shopItemVos[type] = list;
        }
        else
        {
            dic_shopItemVos.Add( type, list );
        }
    }

    /// <summary>
    /// Expects an id shaped like "x_y" and matches rows on the part after the first underscore; for
    /// example "3_2001" matches 2001. The visible row's label is updated only when both bought and
    /// purchaselimit are non-zero. The stored entry is always updated too, so that rows rebound by
    /// scrolling show the new count.
    /// </summary>
    public void RefreshShopPurchaseLimit( ShopItemBuyVo buyItem )
    {
        if ( buyItem == null )
        {
            return;
        }
        string[] tmp = buyItem.itemId.Split( '_' );
        int refreashItem = 0;
        int.TryParse( tmp[0], out refreashItem );

        int itemId = 0;
        int.TryParse( tmp[1], out itemId );
        var itemList = GetShopItemList( GetShopItemType(curShopType));
        if ( itemList == null )
        {
            return;
        }
        for ( int i = 0, count = itemList.Count; i < count; i++ )
        {
            var item = itemList[i];
            if ( !item.gameObject.activeInHierarchy )
            {
                continue;
            }
            if ( item.IsThisItem( itemId ) )
            {
                if ( buyItem.bought != 0 && buyItem.purchaselimit != 0 )
                {
                    item.SetPurchaselimitLabel( buyItem.bought );
                }
                break;
            }
        }

        var shopItemsVoList = GetShopItemVoList( curShopType );
        shopItemsVoList.Find( delegate(ShopVO vo)
        {
            return vo.GetItemId() == itemId;
        } ).bought = buyItem.bought;
    }

    /// <summary>
    /// Replaces each entry of the current tab's list in place with the ItemProxy item of the same
    /// id, cast to ShopVO.
    /// </summary>
    private List<ShopVO> RefreshVoList()
    {
        List<ShopVO> voList = GetShopItemVoList( curShopType );
        ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy( "ItemProxy" ) as ItemProxy;
        for (int i = 0; i < voList.Count; i++ )
        {
            voList[i] = (ShopVO)proxy.FindItem( voList[i].GetItemId() );
        }
        return voList;
    }

    /// <summary>
    /// Returns null for a type that SetContent has not filled.
    /// </summary>
    private List<ShopVO> GetShopItemVoList( ShopType type )
    {
        return dic_shopItemVos.ContainsKey( type ) ? dic_shopItemVos[type] : null;
    }

#region new function
    /// <summary>
    /// Rows built per pool; the wrap content recycles them however long the list is.
    /// </summary>
    private readonly int SHOP_ITEM_CREATE_COUNT = 7;

    /// <summary>
    /// Which pools get built depends on openIdx. The normal family builds the normal, card and
    /// exchange-item pools; slot machine and duel build only the exchange-item pool; guild builds
    /// only the guild pool.
    /// </summary>
    IEnumerator CreateShopItem( int createCount, Action callback = null )
    {
        yield return new WaitForEndOfFrame();
        if ( arr_warpContent == null )
        {
            arr_warpContent = new Dictionary<int, UIWrapContent>();
        }
        
        yield return null;

        if (IsNoramlShop)
        {
            yield return StartCoroutine(IE_CreateShopItem(createCount, itemPrefab, dragPanel_0, ShopItemType.NormalItem));
            yield return StartCoroutine(IE_CreateShopItem(createCount, exCardPrefab, dragPanel_3, ShopItemType.ExchangeCard));
        }
        if ( IsNoramlShop || isSlotMachineShop || openIdx == (int)ShopType.DuelShop)
        {
            yield return StartCoroutine( IE_CreateShopItem( createCount, exItemPrefab, dragPanel_1, ShopItemType.ExchangeItem ) );
        }
        if ( isGuildShop )
        {
            yield return StartCoroutine( IE_CreateShopItem( createCount, guildItemPrefab, dragPanel_2, ShopItemType.GuildItem ) );
        }
        yield return null;

        if ( callback != null )
        {
            callback();
        }
    }

    /// <summary>
    /// Adds rows until the pool holds createCount, one per frame. Each new row starts with baseMax
    /// 99. The pool and wrap content are registered only when rows are added, so an existing pool
    /// keeps its original registration.
    /// </summary>
    IEnumerator IE_CreateShopItem( int createCount,MonoBehaviour prefab, UIDraggablePanel root  , ShopItemType itemtype)
    {
        SetDragPanelEnable( itemtype );
        List<ShopItem> itemList = GetShopItemList( itemtype );
        if ( itemList == null )
        {
            itemList = new List<ShopItem>();
        }
        int count = createCount - itemList.Count;
        UIWrapContent wrapContent = root.GetComponent<UIWrapContent>();
        UITable table = root.GetComponent<UITable>();
        yield return null;
        if (count > 0)
        {
            while ( count > 0 )
            {
                ShopItem tmp = NGUITools.AddChild(root.gameObject, prefab.gameObject).GetComponent<ShopItem>();
                tmp.baseMax = 99;
                itemList.Add( tmp );
                count--;
                yield return null;
            }
            yield return null;
            SetShopItemList( itemtype, itemList );
            yield return null;
            if ( !arr_warpContent.ContainsKey( (int)itemtype ) )
            {
                arr_warpContent.Add( (int)itemtype, wrapContent );
            }
        }
        yield return null;
        if ( table != null )
        {
            table.repositionNow = true;
        }
        root.resetPosition = true;
        yield return null;
        InitWrapContent( wrapContent );
        yield return null;
    }

    /// <summary>
    /// Takes the wrap item size from the height of the first child, rounded up; for example, 120.4
    /// becomes 121. The content therefore needs at least one row.
    /// </summary>
    void InitWrapContent( UIWrapContent wrapContent )
    {
        if ( wrapContent != null )
        {
            Transform child = wrapContent.transform.GetChild( 0 );
            var bounds = NGUIMath.CalculateRelativeWidgetBounds( child.transform);
            int itemSize = Mathf.CeilToInt( bounds.size.y );
            wrapContent.itemSize = itemSize;
            wrapContent.SetItemListAsSelfChileds( true );
            wrapContent.OnItemMoved = OnItemMoved;
        }
    }

    /// <summary>
    /// Only Normal, Guilde and ExchangeCrad have their own row type; every other value, None
    /// included, uses ExchangeItem.
    /// </summary>
    private ShopItemType GetShopItemType( ShopType type )
    {
        var itemType = ShopItemType.NormalItem;
        switch (type)
        {
            case ShopType.Normal:
                itemType = ShopItemType.NormalItem;
                break;
            case ShopType.Guilde:
                itemType = ShopItemType.GuildItem;
                break;
            case ShopType.ExchangeCrad:
                itemType = ShopItemType.ExchangeCard;
                break;
            default:
                itemType = ShopItemType.ExchangeItem;
                break;
        }
        return itemType;
    }

    /// <summary>
    /// Activates only the root whose index equals the item type and returns it, or null when no
    /// index matches.
    /// </summary>
    GameObject SetDragPanelEnable( ShopItemType itemType )
    {
        int type = (int)itemType;
        GameObject go = null;
        for ( int i = 0; i < arr_shopItemRoot.Length; i++ )
        {
            arr_shopItemRoot[i].SetActive( i == type );
            if ( i == type )
            {
                go = arr_shopItemRoot[i];
            }
        }
        return go;
    }

    /// <summary>
    /// Returns null for None.
    /// </summary>
    UITable GetDragPanelTable(ShopItemType shopItemType)
    {
        UITable table = null;
        switch ( shopItemType )
        {
        case ShopItemType.NormalItem:
            table = itemTable;
            break;
        case ShopItemType.ExchangeItem:
            table = exchangeTable;
            break;
        case ShopItemType.ExchangeCard:
            table = cardTable;
            break;
        case ShopItemType.GuildItem:
            table = guildTable;
            break;
            
            
        }
        return table;
    }

    /// <summary>
    /// Orders entries by the owned count of their cost item divided by the cost amount, highest
    /// first. For example, 50 owned against a cost of 100 (0.5) comes before 10 owned against 40
    /// (0.25).
    /// </summary>
    void SortExchangeCardByCost( ShopVO[] shopVOs )
    {
        var itemProxy = ApplicationFacade.Instance.RetrieveProxy( "ItemProxy" ) as ItemProxy;
        Array.Sort( shopVOs, (lh, rh) => {
            int lOwnCount = itemProxy.GetItemCount( lh.itemCost.costId );
            int rOwnCount = itemProxy.GetItemCount( rh.itemCost.costId );

            float lRate = (float)lOwnCount / (float)lh.itemCost.costCount;
            float rRate = (float)rOwnCount / (float)rh.itemCost.costCount;

            var result = lRate > rRate ? -1 : (lRate < rRate ? 1 : 0);
            return result;
        } );
    }

    /// <summary>
    /// The new view holds exchangeShopTable and is shown only for the card tab; the old view holds
    /// the pooled lists.
    /// </summary>
    void ChangeShopView(bool newShop)
    {
        go_OldShop.SetActive( !newShop );
        go_NewShop.SetActive( newShop );
    }
    #endregion
    /// <summary>
    /// Asked to lay out again once the opening coroutine has placed the view back on screen.
    /// </summary>
    public ScreenAdapter[] screenAdapters;
    public GameObject go_OldShop, go_NewShop;
    /// <summary>
    /// True from OpenShopView until the first card-tab fill.
    /// </summary>
    bool firstIn;
    public LatticesTypeShopTable exchangeShopTable; 
}
/// <summary>
/// Plain holder of options passed with a callback; it has no behaviour of its own.
/// </summary>
public class HideSideBarParam
{
    public bool bNow;
    public bool bHideBuyMore;
    public bool bHideTopBar;
    public UIEventListener.VoidDelegate cb;
}
