/*
 * Lets the player pick cards for a magic boat merge in groups of six and shows them in storage
 * rows. It prices the choice and enables the merge button only when there is enough gold and
 * remaining boat time. SetContent must run first, because its one-time Init creates the lists and
 * the card page that every handler uses. Drops on the card page, button clicks and drags out of
 * the storage area all change list_InMerge. A coroutine then redraws the rows and the page count,
 * and rechecks the button. OnDisable saves the choice by gid, and SetContent restores it when the
 * same star is reopened.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using PrideRo;

public class MagicBoatMergeView : MonoBehaviour {
    public UISprite spr_OneButton;
    public UISprite spr_MaxButton;
    public UISprite spr_mergeButton;
    public UILabel lab_NeedTime;
    public UILabel lab_Price;
    public UILabel lab_max;

    public GameObject go_OneButton;
    public GameObject go_MaxButton;
    public GameObject go_MergeButton;
    public GameObject go_PreviewButton;

    public Transform trans_PreviewStar;

    public Transform cardpageParent;

    public BoxCollider col_OneButton;
    public BoxCollider col_MaxButton;
    public BoxCollider col_MergeButton;

    public BoxCollider DetectionBox;

    public UICardPage cardpagePrefab;

    public StorageTable storage;
    private UICardPage cardpage;
    public UIDraggablePages dragpanel;
    public PageThubmCon pageThumb;

    private List<StorageIemParent> storageIemParent;
    private List<UICardPageItemVO> list_cards;

    /// <summary>
    /// Cards chosen for merging, in the order they were added. Each run of six consecutive entries
    /// fills one storage row and makes one merge.
    /// </summary>
    private List<DeckItemVO> list_InMerge;      // temp

    /// <summary>
    /// Gids of the chosen cards. OnDisable saves them, and CachaInMerge matches them back to the
    /// fresh card data when SetContent reopens the same star.
    /// </summary>
    private List<int> list_InMerge_Cacha;
    private DeckItemVO[] arr_preview;


    /// <summary>
    /// Cards consumed by one merge. Row size, price multiples and time multiples all divide by this
    /// value.
    /// </summary>
    private readonly int mergeNeedCount = 6;                // need cards to exchange

    /// <summary>
    /// Stays true until the first SetContent, which runs Init once to wire the buttons and build
    /// the card page.
    /// </summary>
    private bool init = true;
    private readonly string labMax = "MAX";
    private readonly string buttonEnable = "button_nest_gree";
    private readonly string buttonDisable = "button_nest_disabled";
    private readonly string buttonRelease = "button_square_orange";
    private readonly string buttonPress = "button_nest_down";

    private readonly string BGName = "Bg/bg_deck";

    // gacha
    private readonly string topMessageKey = "MagicShip.window.01";
    private readonly string gachaBG = "bg_magicBoat";

    private MagicBoatView magicBoatView;
    private MagicBoatProxy magicBoatProxy;
    private PlayerInfoProxy playerInfo;

    /// <summary>
    /// The third argument is needTime as it stood after the last CheckMergeButtonEnable.
    /// </summary>
    public Action<List<int>, int,int> OnMergeEvent;     //list_cardId & star
    public Action<int> OnPreviewEvent;

    private int mStar = 0;                  // current star
    private int mergePage = 0;              // page for show cards exchanging
    /// <summary>
    /// Storage rows in use: the chosen cards divided by six, rounded up. For example, 7 cards give
    /// 2. It is recomputed by CheckMergeButtonEnable and read by the row redraw and by
    /// SetCurrentPage.
    /// </summary>
    private int mergeCount = 0;             // merge page count

    private int oncePrice = 0;              // price of merging once
    private int onceTime = 0;               // time of merging once
    /// <summary>
    /// Time needed for the complete groups now chosen. TimeCountDownCheck compares it with the
    /// proxy's remaining time every second.
    /// </summary>
    private int needTime = 0;

    /// <summary>
    /// Inits the MagicBoat.
    /// </summary>
    private void Init() {
        this.init = false;
        this.mergePage = 0;

        this.list_cards = new List<UICardPageItemVO>();         // cardpage item
        this.list_InMerge = new List<DeckItemVO>();

        this.list_InMerge_Cacha = new List<int>();

        UIEventListener.Get(this.go_OneButton).onClick = this.OnOneButtonClick;
        UIEventListener.Get(this.go_MaxButton).onClick = this.OnMaxButtonClick;
        UIEventListener.Get(this.go_MergeButton).onClick = this.OnMergeButtonClick;
        UIEventListener.Get(this.go_PreviewButton).onClick = this.OnPreviewClick;

        this.storageIemParent = new List<StorageIemParent>();
        // Collects the storage rows placed in the scene and empties them. When more groups are
        // chosen than there are rows, extra rows are cloned from the first one.
        StorageIemParent[] itemParent = GetComponentsInChildren<StorageIemParent>();
        for (int i = 0, length = itemParent.Length; i < length; i++) {
            itemParent[i].ResetItems();
            this.storageIemParent.Add(itemParent[i]);
        }

        // init cardpage
        if (this.cardpage == null) {
            this.cardpage = Instantiate(this.cardpagePrefab) as UICardPage;
            Transform trans = this.cardpage.transform;
            trans.parent = this.cardpageParent;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;

            ScreenAdapter adapter = this.cardpage.GetComponent<ScreenAdapter>();
            if (adapter != null) {
                adapter.enabled = true;
                adapter.repositionNow = true;
            }
        }

        
        // Dropping a card on the detection box adds it to the merge list. Releasing a stored card
        // outside the box removes it.
        this.cardpage.dragStartHandler = OnCardDragClick;               // info
        this.cardpage.clickHandler = OnCardItemClicked;
        this.cardpage.dropHandler = OnCardListItemDragDrop;             // storage
        this.storage.DragOutDetectHandler = WillCardDragOut;            // CancelMark

        this.cardpage.isShowMarkButton = true; ;

        

        // Starts with a single page. SetCurrentPage later resizes it to match the rows in use.
        this.dragpanel.InitPage(1, new Vector3(350, 200 + 9, 0), 3, null);
        this.dragpanel.OnCurrentPageChangeEvent = OnPageChange;
        
        this.dragpanel.SetCurrentPage(0);
    }

    /// <summary>
    /// Saves the chosen cards by gid so that reopening the same star can restore them.
    /// </summary>
    private void OnDisable() {
        this.CachaInMerge(false);
    }
    #region canrdpage events


    /// <summary>
    /// Raises the card item clicked event.
    /// </summary>
    /// <param name="card">Card.</param>
    private PageEventHandlerResult OnCardItemClicked(UICardPageItem card) {
        // A click only asks the card page to show the card's info; the merge list is left
        // unchanged.
        PageEventHandlerResult result = new PageEventHandlerResult() { 
            errorId = PageEventHandlerResultId.SHOWINFO 
        };

        return result;
    }

    /// <summary>
    /// Returns a default result, so starting a drag has no effect on the merge list.
    /// </summary>
    private PageEventHandlerResult OnCardDragClick(UICardPageItem item) {
        PageEventHandlerResult result = new PageEventHandlerResult();
        return result;
    }

    /// <summary>
    /// Raises the card list item drag drop event.
    /// </summary>
    /// <param name="item">Item.</param>
    private PageEventHandlerResult OnCardListItemDragDrop(UICardPageItem item) {
        PageEventHandlerResult result = new PageEventHandlerResult();

        // A quick flick counts as a drop when it moves left faster than 1000 and its vertical
        // speed is under 2000. A slow drag counts only if it ends over the detection box.
        bool isFastDrag = item.IsFastDraggingMomentum();
        bool isIntersects = false;
        if (isFastDrag) {
            Vector2 momentum = item.GetDraggingMomentum();
            isIntersects = momentum.x < -1000f && Mathf.Abs(momentum.y) < 2000;
        }else {
            isIntersects = item.IsIntersects(this.DetectionBox.bounds);
        }

        if (isIntersects) {
            // Appends the card and redraws the rows. The MARK result with a true argument goes
            // back to the card page.
            DeckItemVO vo = item.GetInnerData() as DeckItemVO;
            this.list_InMerge.Add(vo);
            this.SetStorageShow();

            ApplicationFacade.Instance.SendNotification("fte_finish_draging");

            result.errorId = PageEventHandlerResultId.MARK;
            result.arguments = new SimpleEventArgs(true);
        }
        return result;
    }

    /// <summary>
    /// Determines whether this instance is card drag out the specified item.
    /// </summary>
    /// <returns><c>true</c> if this instance is card drag out the specified item; otherwise, <c>false</c>.</returns>
    /// <param name="item">Item.</param>
    private bool WillCardDragOut(UIClicker item) {
        // Returns true when a stored card is released outside the detection box. In that case the
        // card is also removed from the merge list and unmarked on the card page. The button state
        // is rechecked, but the rows are not redrawn here.
        bool res = false;

        res = !item.IsIntersects(this.DetectionBox.bounds);
        if (res) {
            StorageItem_Card card = item as StorageItem_Card;

            DeckItemVO vo = card.Card.mData as DeckItemVO;
            if (vo != null) {
                this.SetInMerge(vo, false, false);
            }
        }
        return res;
    }

    private void OnPageChange(int curPage) {
        this.pageThumb.SetThumb(curPage);
    }
    #endregion

    /// <summary>
    /// Fill the cardpage with merge available cards.
    /// </summary>
    /// <param name="star">current star</param>
    /// <param name="list">card list</param>
    /// <param name="getCacha">if getting the cacha</param>
    /// <param name="view">View.</param>
    public void SetContent(int star, List<DeckItemVO> list,bool getCacha = false,MagicBoatView view = null) {
        // Init has to run before anything else, because it creates the lists and handlers used
        // below.
        if (this.init) {
            this.Init();
        }
        if(this.magicBoatProxy == null)
            this.magicBoatProxy = ApplicationFacade.Instance.RetrieveProxy("MagicBoatProxy") as MagicBoatProxy;

        if (this.playerInfo == null)
            this.playerInfo = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;

        // Clears the previous choice before the card data is rebuilt, so the cached gids map onto
        // the new objects.
        this.list_InMerge.Clear();
        this.list_cards.Clear();
        for (int i = 0, length = list.Count; i < length; i++) {
            UICardPageItemVO card = new UICardPageItemVO(list[i]);
            this.list_cards.Add(card);
        }

        // The cached choice is restored only for the same star. At this point mStar still holds
        // the previous star.
        if (getCacha && star == mStar) {
            this.CachaInMerge();
        }

        this.mStar = star;
        this.magicBoatView = view;

        // Subscribes to the view's one-second tick. The view clears TimeRepeat in its own
        // SetContent and SetSigleCard.
        this.magicBoatView.TimeRepeat += TimeCountDownCheck;

        // price && time
        this.magicBoatProxy.GetMergePriceAndTime(this.mStar,out this.oncePrice,out this.onceTime);
        this.arr_preview = this.magicBoatProxy.GetPreviewCards(this.mStar);
        // The star strip is 56 units wide per star; for example, three stars give a width of 168.
        this.trans_PreviewStar.localScale = new Vector3( 56 * this.mStar,56f,0f);

        this.cardpage.SetPageContents(this.list_cards, 1, UICardPage.ResetRareType.ResetAsCache);
        this.ChangeButtonSprite(isInit:true);
        this.CheckMergeButtonEnable();

        MainContainer.SetBackground(this.BGName);

        this.SetCurrentPage();
        this.SetStorageShow();
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    /// <param name="state">red int.</param>
    private void SetLabel(int state = 0) {
        // count is the number of complete groups of six. With 14 cards, (14 - 14 % 6) / 6 = 2, so
        // price and time show twice the single-merge values.
        int count = (this.list_InMerge.Count - this.list_InMerge.Count % this.mergeNeedCount) / this.mergeNeedCount;

        this.lab_Price.text = (this.oncePrice * count).ToString();
        this.lab_NeedTime.text = Utils.FormatDowncountByHour(this.onceTime  * count);

        // State 1 colours the time red, 2 colours the price red, 3 colours both, and 0 resets both
        // to white. Any other value leaves the colours as they were.
        switch (state) {
            case 0:
                this.lab_Price.color = Color.white;
                this.lab_NeedTime.color = Color.white;
                break;
            case 1:
                this.lab_NeedTime.color = Color.red;
                this.lab_Price.color = Color.white;
                break;
            case 2:
                this.lab_Price.color = Color.red;
                this.lab_NeedTime.color = Color.white;
                break;
            case 3:
                this.lab_NeedTime.color = Color.red;
                this.lab_Price.color = Color.red;
                break;
        }
    }

    /// <summary>
    /// Sets the storage items.
    /// </summary>
    private void SetStorageShow() {
        // Runs as a coroutine, so the rows, marks and button state update over several frames
        // rather than at once.
        StartCoroutine(this.IE_SetStorageShow());
    }

    private IEnumerator IE_SetStorageShow() {
        // The connecting indicator stays shown until the coroutine's last frame hides it.
        MainContainer.ShowConnecting();
        int waitFrame = 5;

        // clear
        for (int i = 0, count = this.storageIemParent.Count; i < count; i++) {
            // Yields one frame every five rows to spread the work.
            if(i % waitFrame == 0)
                yield return null;

            // Row 0 is never hidden. Rows up to index mergeCount are shown, one more than the rows
            // in use; for example, mergeCount 2 shows rows 0 to 2.
            bool show = i <= this.mergeCount;
            if(i != 0)
                this.storageIemParent[i].gameObject.SetActive(show);
            // Hidden rows keep their items, unless no rows are in use, in which case every row is
            // emptied.
            if (show || this.mergeCount == 0)
                this.storageIemParent[i].ResetItems();
        }

        // set cards
        for (int i = 0, count = this.list_InMerge.Count; i < count; i++) {
            if(i % waitFrame == 0)
                yield return null;

            DeckItemVO vo = this.list_InMerge[i];
            // Card i goes to row i / 6, slot i % 6. For example, card 13 lands in row 2, slot 1.
            this.mergePage = i / this.mergeNeedCount;
            if (i > 0 && i % this.mergeNeedCount == 0) {
                this.mergePage = i / this.mergeNeedCount;
                // When a group starts past the existing rows, the first row is cloned and placed
                // 209 units lower for each row index.
                if (this.mergePage >= this.storageIemParent.Count) {
                    // add storageItem
                    StorageIemParent temp = Instantiate(this.storageIemParent[0]) as StorageIemParent;
                    Transform trans = temp.transform;
                    trans.parent = this.storageIemParent[0].transform.parent;
                    trans.localScale = Vector3.one;
                    trans.localPosition = Vector3.up * mergePage * -209f;

                    temp.ResetItems();
                    this.storageIemParent.Add(temp);
                }
            }

            this.storageIemParent[this.mergePage].SetItems(vo, i % this.mergeNeedCount);
            // Each stored card is also marked on the card page so that it shows as chosen.
            this.cardpage.SetItemMarked(vo, true);
        }

        // After filling, the button state and page count are recomputed from the current list.
        yield return null;
        this.CheckMergeButtonEnable();
        this.SetCurrentPage();

        yield return null;
        MainContainer.ShowConnecting(false);
    }

    /// <summary>
    /// update the cardpage's page
    /// </summary>
    private void SetCurrentPage() {
        // set cardpage
        int num = Mathf.Max(1,this.mergeCount);
        // The page count follows the rows in use, with a minimum of one.
        this.dragpanel.SetPageNum(num);
        this.dragpanel.SetCurrentPage(this.mergeCount);

        // set pageThumb
        this.pageThumb.SetThumbEnable(num);
        // The thumb highlight uses the page the panel reports as current after the change.
        this.pageThumb.SetThumb(this.dragpanel.CurrentPage);
    }

    /// <summary>
    /// lose ref to remain cards
    /// </summary>
    /// <param name="get">If set to <c>true</c> get.</param>
    private void CachaInMerge(bool get = true) {
        // With get true, each cached gid is matched against the current cards, and the matching
        // card is re-added unless it is now parted or locked. The cache is then emptied.
        if (get) {
            for (int i = 0, count = this.list_InMerge_Cacha.Count; i < count; i++) {
                for (int j = 0, length = this.list_cards.Count; j < length; j++) {
                    if (this.list_cards[j].data.gid == this.list_InMerge_Cacha[i]) {
                        DeckItemVO vo = this.list_cards[j].data;
                        if (!vo.IsParted && !vo.IsLocked) {
                            this.list_InMerge.Add(vo);
                        }
                    }
                }
            }
            this.list_InMerge_Cacha.Clear();
        }else {
            // With get false, the cache is replaced by the gids of the current choice. The null
            // check covers a disable that happens before Init has created the list.
            if (this.list_InMerge != null) {
                this.list_InMerge_Cacha.Clear();
                for (int i = 0, length = this.list_InMerge.Count; i < length; i++) {
                    this.list_InMerge_Cacha.Add(this.list_InMerge[i].gid);
                }
            }
        }
    }

    /// <summary>
    /// check buttons active
    /// </summary>
    /// <returns><c>true</c>, if merge button enable was checked, <c>false</c> otherwise.</returns>
    private bool CheckMergeButtonEnable() {
        // Rows in use are rounded up: 13 cards give 2 + 1 = 3.
        this.mergeCount = this.list_InMerge.Count / this.mergeNeedCount;
        this.mergeCount += this.list_InMerge.Count % this.mergeNeedCount == 0 ? 0 : 1;
        // The button needs at least six cards, enough gold for all complete groups, and more
        // remaining time than they take. For example, 12 cards with onceTime 600 need 1200
        // gold-priced merges' worth of time, so more than 1200 must remain.
        bool countEnough = this.list_InMerge.Count >= 6;
        int fullCount = this.list_InMerge.Count / this.mergeNeedCount;
        bool moneyEnough = this.playerInfo.data.gold >= this.oncePrice * fullCount;
        bool timeEnple = this.magicBoatProxy.GetTimeUseTimeStamp() > this.onceTime * fullCount;
        this.needTime = this.onceTime * fullCount;
        bool isEnable = countEnough && moneyEnough && timeEnple;


        // labLevel selects which label SetLabel colours red. When only the card count falls short,
        // it stays 0.
        int labLevel = 0;
        if (!moneyEnough && !timeEnple) {
            labLevel = 3;
        }else if(!moneyEnough) {
            labLevel = 2;
        }else if (!timeEnple) {
            labLevel = 1;
        }


        if (isEnable) {
            this.SetLabel();
            this.spr_mergeButton.spriteName = this.buttonEnable;
            this.col_MergeButton.enabled = true;
        } else {
            this.SetLabel(labLevel);
            this.spr_mergeButton.spriteName = this.buttonDisable;
            this.col_MergeButton.enabled = false;
        }
        return isEnable;
    }

    /// <summary>
    /// Checks the max cards could be merged
    /// </summary>
    /// <returns>count of cards</returns>
    private int CheckInMerge() {
        // Returns the number of possible merges, not cards. It is the least of three limits: the
        // full groups among the offered cards, the merges current gold pays for, and the merges
        // that fit in the remaining time. A zero price or time removes that limit by using 999.
        int cardsCount = 0;     //by count

		int a, b, c;
        if (this.mergeNeedCount > 0) {
            a = this.list_cards.Count / this.mergeNeedCount;
        } else {
            a = 999;
        }

        if (this.oncePrice > 0) {
            b = playerInfo.data.gold / this.oncePrice;
        } else {
            b = 999;
        }

        if (this.onceTime > 0) {
            int _time = this.magicBoatProxy.GetTimeUseTimeStamp();
            // When one merge takes more than 10, 10 is held back from the remaining time. For
            // example, 1000 remaining with onceTime 300 gives 990 / 300 = 3.
            int realTime = this.onceTime > 10? _time - 10 : _time;
            c = realTime / this.onceTime;
        } else {
            c = 999;
        }

        cardsCount = Mathf.Min(a, b, c);

        return cardsCount;
    }

    /// <summary>
    /// Changes the button sprite.
    /// </summary>
    /// <param name="isOne">If set to <c>true</c> is one.</param>
    /// <param name="isInit">If set to <c>true</c> is first sprite.</param>
    private void ChangeButtonSprite(bool isOne = true,bool isInit = false) {
        // isOne true shows the one button pressed and disables its collider, leaving the max
        // button clickable; false does the reverse. isInit shows both buttons released and makes
        // both clickable.
        this.spr_OneButton.spriteName = (isOne && !isInit) ? this.buttonPress : this.buttonRelease;
        this.spr_MaxButton.spriteName = (!isOne) ? this.buttonPress : this.buttonRelease;

        if (isInit) {
            this.col_OneButton.enabled = true;
            this.col_MaxButton.enabled = true;

            this.lab_max.text = this.labMax;
        } else {
            this.col_OneButton.enabled = !isOne;
            this.col_MaxButton.enabled = isOne;
        }
    }

    /// <summary>
    /// Removes all cards to list in merge.
    /// </summary>
    private void RemoveAllInMergeList() {
        // The list is copied to an array first, because SetInMerge removes entries from
        // list_InMerge while looping.
        DeckItemVO[] temp = this.list_InMerge.ToArray();
        this.SetInMerge(temp, false);
    }

    /// <summary>
    /// Sets the cards in merge.
    /// </summary>
    /// <param name="vos">Vos.</param>
    /// <param name="add">If set to <c>true</c> to add then to list.</param>
    private void SetInMerge(DeckItemVO[] vos, bool add = true) {
        // Each card is changed without a redraw, and the rows are redrawn once at the end. The
        // button state is still rechecked for every card.
        for (int i = 0, length = vos.Length; i < length; i++) {
            this.SetInMerge(vos[i], add, false);
        }
        this.SetStorageShow();
    }

    /// <summary>
    /// Sets the card in merge.
    /// </summary>
    /// <param name="vo">Vo.</param>
    /// <param name="add">If set to <c>true</c> add to list.</param>
    /// <param name="refresh">If set to <c>true</c> refresh.</param>
    private void SetInMerge(DeckItemVO vo, bool add = true, bool refresh = true) {
        if (add) {
            this.list_InMerge.Add(vo);
        } else {
            // Removes the first matching entry and clears that card's mark on the card page.
            this.list_InMerge.Remove(vo);
            this.cardpage.CancelSigleItemMarked(vo);
        }
        if(refresh)
            this.SetStorageShow();

        this.CheckMergeButtonEnable();
    }

    /// <summary>
    /// Raises the time count down check event.
    /// </summary>
    private void TimeCountDownCheck() {
        // Runs every second. It rechecks only once the remaining time has fallen to needTime or
        // below, which can disable the merge button.
        if (this.needTime >= this.magicBoatProxy.GetTimeUseTimeStamp()) {
            this.CheckMergeButtonEnable();
        }
    }

    public void Clear() {
        if (this.cardpage != null) {
            this.cardpage.ClearPageContent();
        }
    }
	
    #region button events
    /// <summary>
    /// Raises the preview click event.
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnPreviewClick(GameObject go) {
        // Sends this star's preview cards to the gacha summary module for display only.
        GachaResultVO vo = new GachaResultVO();
        DropVO drop = new DropVO();
        drop.cardList = this.arr_preview;
        vo.drop = drop;
        vo.gachaTopMessage = DataStr.getString(this.topMessageKey);
        vo.gachaBG = this.gachaBG;
        vo.showMoudleName = "moudle_magicboat_preview";

        ApplicationFacade.Instance.SendNotification("module_gacha_summary_onlyshow", vo);
    }

    /// <summary>
    /// Raises the merge button click event.
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnMergeButtonClick(GameObject go) {
        // Only complete groups are sent. With 14 cards chosen, the first 12 gids go out and the
        // other two stay chosen.
        int count = this.list_InMerge.Count - this.list_InMerge.Count % 6;
        List<int> temp_id = new List<int>();
        for (int i = 0; i < count; i++) {
            temp_id.Add(this.list_InMerge[i].gid);
        }

        if (this.OnMergeEvent != null) {
            int needTime = this.needTime;
			this.OnMergeEvent(temp_id, mStar,needTime); 
        }
    }

    /// <summary>
    /// Raises the one button click event.
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnOneButtonClick(GameObject go) {
        this.ChangeButtonSprite ();
        int length = this.list_InMerge.Count;

		// With fewer than six chosen and at least one merge possible, the choice is replaced by
		// the first six offered cards. Otherwise the first six chosen cards are kept and the ones
		// after them are removed.
		if (length < this.mergeNeedCount && CheckInMerge() > 0) {
			// sub all
			this.RemoveAllInMergeList ();

			// add 6
			DeckItemVO[] add = new DeckItemVO[this.mergeNeedCount];
			for (int i = 0; i < this.mergeNeedCount; i++) {
				add [i] = this.list_cards [i].data;
			}
			this.SetInMerge (add);
		} else {	// sub 6
			DeckItemVO[] sub = new DeckItemVO[length];
			for (int i = this.mergeNeedCount, j = 0; i < length; i++, j++) {
				sub [j] = this.list_InMerge [i];
			}
			this.SetInMerge (sub, false);
		}

        // Redraws again after SetInMerge's own redraw and resets the max label to its plain text.
        this.SetStorageShow();
        this.lab_max.text = this.labMax;
    }

    /// <summary>
    /// Raises the max button click event.
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnMaxButtonClick(GameObject go) {
        this.ChangeButtonSprite(false,false);
        // cardsCount is the number of possible merges times six. For example, 20 offered cards,
        // gold for 5 merges and time for 2 give 2 * 6 = 12.
        int cardsCount = this.CheckInMerge() * this.mergeNeedCount;

        // When no merge is possible, the choice is left as it is and only redrawn.
        if (cardsCount == 0) {
            this.SetStorageShow();
            return;
        }

        // sub all
        this.list_InMerge.Clear();
        // Clears the marks directly, because the list was emptied without going through
        // SetInMerge.
        this.cardpage.CancelItemsMarked();
        // add available cards
        DeckItemVO[] add = new DeckItemVO[cardsCount];
        for (int i = 0; i < cardsCount; i++) {
            add[i] = this.list_cards[i].data;
        }
        this.SetInMerge(add);
        // Shows the merge count; for example, 12 cards give X2.
        this.lab_max.text = "X" + (cardsCount / this.mergeNeedCount).ToString();
    }
    #endregion
}
