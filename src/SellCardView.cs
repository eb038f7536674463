/*
 * Runs the card-selling screen. The player's cards fill a UICardPage, and cards dragged or clicked
 * from it go into the storage slots of cards to sell. OnCardListItemDragOut checks the drop with
 * WillCardDragIn and rejects locked, in-party and already marked cards. It then fills an empty
 * slot and records the item in selledCardItems, and OnStorageItemDragout reverses this. Each
 * storage change calls OnStorageUpdate, which totals the gold and refreshes the labels.
 * forceDargIn and inDrag carry state between the page's click, drag-start and drag-out callbacks.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PrivetorLab.Core;

public class SellCardView : MonoBehaviour
{
    public IActionHandler actionHandler;
    public UICardPage cardPagePrefab;
    protected UICardPage cardPage;   //卡片页面
    public GameObject    go_deckStatusRoot;
    public DeckStatus    deckStatusPrefab;
    private DeckStatus   deckStatus;
    public StorageTable storage;
    public UILabel lb_cost;
    public UILabel l_gold;
    public UIImageButton button_sell;
    public GameObject go_highlight_frame;
    /// <summary>
    /// Page items placed into storage, kept so DeleteSelledCards can remove them from the page
    /// after a sale.
    /// </summary>
    private List<UICardPageItemVO> selledCardItems;
    
    public TopStatusBar topStatusBarPrefab;
    private TopStatusBar topStatusBar;
    public BoxCollider  detectionAreaCollider;

    /// <summary>
    /// Records whether the home button is registered as the back-key response, so it is registered
    /// once per enable and removed on disable.
    /// </summary>
    bool bBackForAndroid = false;
    /// <summary>
    /// Set by a click, so the next WillCardDragIn accepts without checking the drag.
    /// </summary>
    private bool forceDargIn;
    /// <summary>
    /// True from a drag start that found a free slot until the next drag out; clicks are ignored
    /// meanwhile.
    /// </summary>
    private bool inDrag;

    protected bool dontShowInfo;
    protected bool dontShowHighPriceConfirm;

    
    void Awake()
    {
        cardPage = Instantiate(cardPagePrefab) as UICardPage;
        cardPage.transform.parent        = this.transform;
        cardPage.transform.localScale    = new Vector3(1f, 1f, 1f);
        cardPage.GetComponent<ScreenAdapter>().enabled = true;

        deckStatus                       = Instantiate(deckStatusPrefab) as DeckStatus;
        deckStatus.transform.parent      = go_deckStatusRoot.transform;
        deckStatus.transform.localScale  = Vector3.one;
        deckStatus.transform.localPosition = Vector3.zero;

        selledCardItems               = new List<global::UICardPageItemVO>();

        this.topStatusBar = Instantiate(topStatusBarPrefab) as TopStatusBar;
        this.topStatusBar.transform.parent        = this.transform;
        this.topStatusBar.transform.localScale    = Vector3.one;
        this.topStatusBar.transform.localPosition = Vector3.zero;
        // Tapping the card count shows a confirmation with the card-limit text, plus the VIP
        // deck-size text when that feature flag is on and both proxies exist.
        this.topStatusBar.SetClickResponse(EStatusComponentID.ESC_CardNum, delegate(EStatusComponentID id)
        {
            var stringChrome = new StringBuilder(DataStr.getString("chrome.card.confirmation"));
            if (ApplicationVO.IsFeatureOn(105)
                && PlayerInfoProxy.Instance() != null
                && GDSProxy.Instance != null)
            {
                stringChrome.Append("\n");
                stringChrome.Append(GDSProxy.Instance.GetVIPMoreDeckString(PlayerInfoProxy.GetPlayerInfo().VIPLV));
            }
            var confirmation = new ConfirmationVO(stringChrome.ToString(),
                                                  string.Empty,
                                                  string.Empty,
                                                  1,
                                                  null,false);
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmation);
        });
        this.topStatusBar.HideAll();

        storage.maxContent     = 99;//The max card num to sell
        storage.pageTurningCount = 2;
        storage.moveRowCount     = 2;
    }

    void Start()
    {
        // Hooks the page and storage callbacks here, after Awake has created cardPage.
        cardPage.SetHandeler(OnCardListItemDragOut,
                             OnCardListItemClick,
                             OnCardListItemDragStart,
                             null,
                             null);
        storage.DragOutHandler += OnStorageItemDragout;
        storage.StorageUpdateHandler += OnStorageUpdate;
        storage.DragOutDetectHandler = WillCardDragOut;
    }

    void OnEnable()
    {
        if (!bBackForAndroid && topStatusBar != null)
        {
            EscapeResponseManager.RegisterResponse(topStatusBar.GoHomeTrigger.gameObject, "OnClick", 0);
            bBackForAndroid = true;
        }
    }

    void OnDisable() {
        if(bBackForAndroid) {
            EscapeResponseManager.UnRegisterResponse(topStatusBar.GoHomeTrigger.gameObject);
            bBackForAndroid = false;
        }
    }

    //-------------------------------------------------------------------------
    //for Data
    public void ResetData()
    {
        storage.ClearSlots();
        if(selledCardItems != null)
        {
            selledCardItems.Clear();
        }

        // The sell button is reset only while it is enabled, so repeated calls change nothing
        // further.
        if(button_sell.collider.enabled)
        {
            button_sell.target.spriteName = button_sell.disabledSprite;
            button_sell.collider.enabled  = false;
            lb_cost.text = "-";
        }
    }

    public void setData(PlayerInfo info)
    {
        this.topStatusBar.SetStatusValue(EStatusComponentID.ESC_Gold, null);
        this.topStatusBar.SetStatusValue(EStatusComponentID.ESC_CardNum, null);
    }

    public  void setCardList(List<DeckItemVO> cardList) //Get the player's card list
    {
        // Wraps each deck item in a page item with only its data set.
        var cardItemList = new List<UICardPageItemVO>();
        foreach(DeckItemVO vo in cardList)
        {
            UICardPageItemVO cardPageItem = new UICardPageItemVO();
            cardPageItem.data               = vo;

            cardItemList.Add(cardPageItem);
        }

        cardPage.descSort        = false;//sort from small to large default
        cardPage.isShowMarkButton = true;
        cardPage.MDesc            = false;
        cardPage.SetPageContents(cardItemList, 0, UICardPage.ResetRareType.Reset);//刷新卡页内容
        cardPage.ReSort("star", false, true);//orgin order MDESC
    }

    public void OnStorageItemDragout(object sender, SimpleEventArgs args)  //add for item dragout
    {
        // args.data is read as a list holding the slot first and the deck item second.
        var data = args.data as List<object>;
        var slot = data[0] as StorageItem;
        var vo = data[1] as DeckItemVO;

        // A drag that WillCardDragOut does not accept leaves the card in storage.
        if (!WillCardDragOut(slot))
        {
            return;
        }
        if(vo != null)
        {
            // Removes the card from storage, clears its mark on the page and drops it from the
            // sell list, so all three stay in step.
            storage.DragOutItem(vo);
            cardPage.CancelSigleItemMarked(vo, false);
            RemoveItemFromSelledList(vo);
        }
    }
    
    private void RemoveItemFromSelledList(DeckItemVO data)
    {
        // Matches by gid; returning right after Remove stops the loop over the changed list, and
        // only the first match is removed.
        foreach (UICardPageItemVO item in selledCardItems)
        {
            if (item.data.gid == data.gid)
            {
                selledCardItems.Remove(item);
                return;
            }
        }
    }
    
    public PageEventHandlerResult OnCardListItemDragStart(UICardPageItem item)
    {
        // The drop highlight shows, and inDrag is set, only while a slot is free.
        if(storage.HasEmpty())
        {
            go_highlight_frame.gameObject.SetActive(true);
            inDrag = true;
        }
        return new PageEventHandlerResult();
    }


    /// <summary>
    /// 卡片是不是应该拖进　
    /// </summary>
    /// <param name="clicker"> </param>
    /// <returns>
    ///   如果应该拖进返回true，则否返回false
    ///</returns>
    protected bool WillCardDragIn(UIClicker clicker)
    {
        // Uses up the one-shot flag from a click, so the click path skips the drag checks.
        if (forceDargIn)
        {
            forceDargIn = false;
            return true;
        }

        bool isFastDrag = clicker.IsFastDraggingMomentum();
        // A fast drag counts as in only when its horizontal momentum is below -1000, a fling to
        // the left: -1200 accepts and -800 rejects. Slow drags are judged by overlap with
        // detectionAreaCollider.
        if (isFastDrag)
        {
            //identify by direction
            if (clicker.GetDraggingMomentum().x >= -1000)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return clicker.IsIntersects(detectionAreaCollider.bounds);
        }
    }

    /// <summary>
    ///   卡片是不是应该拖出　
    /// </summary>
    /// <param name="clicker"> </param>
    /// <returns>
    ///   如果应该拖出返回true，则否返回false
    ///</returns>
    protected bool WillCardDragOut(UIClicker slot)
    {
        bool isFastDrag = slot.IsFastDraggingMomentum();
        if (isFastDrag)
        {
            // Mirrors WillCardDragIn: a fast fling must exceed 1000 to the right, so 1500 goes out
            // and 1000 stays. Slow drags go out when they end outside detectionAreaCollider.
            if (slot.GetDraggingMomentum().x > 1000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return !slot.IsIntersects(detectionAreaCollider.bounds);
        }
    }

    public PageEventHandlerResult OnCardListItemClick(UICardPageItem item)
    {
        PageEventHandlerResult result = new PageEventHandlerResult();
        // A click that arrives during a drag returns an empty result.
        if (inDrag)
        {
            return result;
        }
        // With storage empty, the click shows card info unless dontShowInfo is set. Otherwise it
        // is handled as a drag in, with forceDargIn set so the drag checks pass.
        if (storage.IsEmpty() && !dontShowInfo)
        {
            result.errorId = PageEventHandlerResultId.SHOWINFO;
        }
        else
        {
            forceDargIn = true;
            return OnCardListItemDragOut(item);
        }
        return result;
    }

    public PageEventHandlerResult OnCardListItemDragOut(UICardPageItem item)  //add some card into the cboard
    {
        // Drag state ends first, so the highlight hides even when the drop is rejected.
        inDrag = false;
        go_highlight_frame.gameObject.SetActive(false);
        PageEventHandlerResult result  = new PageEventHandlerResult();
        // Rejected drops and already marked cards return NOTHING and change nothing.
        result.errorId              = PageEventHandlerResultId.NOTHING;

        //validation
        if (!WillCardDragIn(item) || item.IsMarked)
        {
            return result;
        }

        if (item.GetInnerData().IsLocked)
        {
            result.errorId = PageEventHandlerResultId.ERROR;
            result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_LOCKED);
            return result;                        
        }
        if (item.GetInnerData().IsParted)
        {
            result.errorId = PageEventHandlerResultId.ERROR;
            result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_IN_PARTY);
            return result;                        
        }
        // The slot is fetched before SetStorageContent fills storage, so HighPriceConfirm gets the
        // slot that was free.
        StorageItem emptySlot = storage.GetEmptySlot();
        if (storage.HasEmpty())
        {
            storage.SetStorageContent(item.GetInnerData());
            // MARK with true tells the page to mark the item as chosen.
            result.errorId     = PageEventHandlerResultId.MARK;
            result.arguments = new SimpleEventArgs(true);

            // The first card put into storage enables the sell button; ResetData disables it
            // again.
            if(button_sell.collider.enabled == false)
            {
                button_sell.target.spriteName = button_sell.normalSprite;
                button_sell.collider.enabled  = true;
            }
            selledCardItems.Add(item.GetData());
            // High-price cards ask for confirmation unless dontShowHighPriceConfirm is set.
            if (!dontShowHighPriceConfirm && item.GetInnerData() != null && item.GetInnerData().IsHighPrice())
            {
                HighPriceConfirm(emptySlot);
            }
        }
        else
        {
            result.errorId = PageEventHandlerResultId.ERROR;
            result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_FULL);
        }

        return result;
    }

    protected void HighPriceConfirm(StorageItem slot)
    {
        ConfirmationVO m_accessAlertVO = new ConfirmationVO(DataStr.getString("foil.sell.foilTips"),
                                                            string.Empty,
                                                            3,
                                                            (bool yes) =>
                                                                {
                                                                    // Declining drags the card back out of its slot.
                                                                    if (!yes)
                                                                    {
                                                                        slot.DragOut(true);
                                                                    }
                                                                },
                                                            false);
        ApplicationFacade.Instance.SendNotification("showConfirmation", m_accessAlertVO);
    }


    public void DeleteSelledCards()
    {
        cardPage.DeleteItemsList(selledCardItems);
    }

    public void OnStorageUpdate(object sender, SimpleEventArgs args)
    {
        // Sums gold over all cards in storage; cards worth 30 and 45 show "+75", and empty storage
        // shows "+0".
        int totalGold = 0;
        List<DeckItemVO> vos = storage.GetStorageItems<DeckItemVO>();
        foreach (DeckItemVO vo in vos)
        {
            totalGold += vo.gold;
        }

        this.lb_cost.text = "+" + totalGold.ToString();

        this.deckStatus.UpdateCardNum();
        //Dispatch event animation
        actionHandler.handleAction("action_update_sell_storage", null, this);
    }
    
    /// <summary>
    /// Only sends the sell notification; the sale itself is done by whoever receives it.
    /// </summary>
    protected void HandleSell()
    {
        ApplicationFacade.Instance.SendNotification("module_evolve_ac_sell");
    }
}
