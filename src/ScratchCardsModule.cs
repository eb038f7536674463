/*
 * Unity view for the scratch-card screen. It lays out a grid of ScratchCardCell masks over a card
 * image and tracks the selected cell. It also shows drops, reward tips, the item and card
 * counters, and two countdowns in sequence. SetContent must run first because the other public
 * methods read mainVO; it starts CreateCell, which rebuilds the grid one cell per frame and then
 * loads the card texture. Clicking a cell selects it and sends SCRATCH_CARD to the facade, and the
 * mediator's replies come back through ScratchSuccess, ScratchMulitCell and SetRewardTips. When
 * the event countdown reaches zero, cell colliders are disabled and a hide countdown starts; its
 * end raises OnHideTimeUp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScratchCardsModule : MonoBehaviour {
    [SerializeField]
    private GameObject go_cellContainer;
    [SerializeField]
    private GameObject go_cellPrefab;

    [SerializeField]
    private OTA_UITexture ota_card;
    [SerializeField]
    private UITexture tex_cardMask;

    /// <summary>
    /// Taken from the card texture's local scale in Start. Every cell size is a fraction of it, so
    /// Start must run before CreateCell lays out cells.
    /// </summary>
    Vector2 CardSize;
    [SerializeField]
    private GameObject go_rewardTips;

    [SerializeField]
    private GameObject go_selector;

    [SerializeField]
    private DropItemView[] dropItemsView;
    [SerializeField] private CountDown timeCountDown;

    [SerializeField]
    private UILabel lab_rewardTips;

    [SerializeField] private UILabel lab_itemCount;

    [SerializeField] private UILabel lab_cardsCount;
    [SerializeField] private UILabel lab_description;

    /// <summary>
    /// True while CreateCell is running. OnCountDownTimeUp then leaves colliders alone, because
    /// CreateCell sets each collider from its own time-up flag.
    /// </summary>
    bool inCreateing = false;

    /// <summary>
    /// One cell per map entry, stored at the same index as its map entry.
    /// </summary>
    private ScratchCardCell[] allMasks;

    public event Action OnHideTimeUp;

    public void SetContent(ScratchCardsMainVO mainVO) {
        this.mainVO = mainVO;

        // Passing the time-up flag makes cells built after expiry unclickable from the start.
        StartCoroutine(CreateCell(mainVO.map, mainVO.endCountDown <= 0));

        SetItemCountLable(mainVO.cost, mainVO.IsAllFinished());

        lab_cardsCount.text = mainVO.IsAllFinished()
                              ? null : DataStr.getString("cardScratch.hint.cardsLeft", mainVO.leftCards);

        lab_description.text = mainVO.IsAllFinished() ? DataStr.getString("cardScratch.hint.noCard") : null;

        SetSelector(null);
        ShowDropItems(null);

        // If the event has already expired, the event countdown is skipped and the hide countdown
        // starts immediately.
        if (mainVO.endCountDown <= 0) {
            OnCountDownTimeUp(null);
        } else {
            timeCountDown.SetCountDown(mainVO.endCountDown, OnCountDownTimeUp)
                         .SetString(DataStr.getString("eventTime.eventLasted") + " : ");
        }
    }

    public void ScratchSuccess(ScratchCardsDropVO dropVO) {
        // Requires curSelected, which is set by CellSelected. The scratched cell's object is
        // hidden, and the count label is refreshed rather than hidden.
        curSelected.gameObject.SetActive(false);
        SetSelector(null);

        ShowDropItems(dropVO.drop);

        SetItemCountLable(mainVO.cost);
    }

    public void SetRewardTips(ScratchCardsRewardVO rewardVO) {
        // Reads only the first reward entry, so the list must not be empty.
        var baseVO = rewardVO.reward[0];
        string cardName = GDSProxy.Instance.gds_GetCard(baseVO.subtype).GetCardName();
        string count = baseVO.count.ToString();

        string tips = DataStr.getString("cardScratch.hint.cardClaim");

        ShowRewardTips(tips);
    }

    public int GetCurSelectedIndex() {
        return curSelected == null ? -1 : curSelected.Index;
    }

    public void ScratchMulitCell(ScratchAllRewardsVO rewardsVO) {
        // Masks update over several frames through the coroutine, while the drops, selector and
        // count label change immediately.
        StartCoroutine(ScratchCell(rewardsVO.mapInfo));

        ShowDropItems(rewardsVO.drop);
        SetSelector(null);

        SetItemCountLable(mainVO.cost);
    }

    public void Refresh() {
        SetItemCountLable(mainVO.cost, mainVO.IsAllFinished());
    }

    private IEnumerator ScratchCell(int[] map) {
        // Waits one frame, then updates one mask per frame. A mask stays visible only where its
        // map entry is 0; for example, map {0,1} keeps cell 0 covered and hides cell 1. The map
        // must not be longer than allMasks.
        yield return null;
        for (int i = 0; i < map.Length; i++) {
            allMasks[i].gameObject.SetActive(map[i] == 0);
            yield return null;
        }
    }

    private IEnumerator CreateCell(int[] map, bool isTimeUp = false) {
        inCreateing = true;
        // The mask texture covers the card while cells are rebuilt and is hidden once the loop
        // ends.
        tex_cardMask.gameObject.SetActive(true);
        tex_cardMask.mainTexture = tex_cardMask.mainTexture;
        yield return null;

        Clear();
        yield return null;

        allMasks = new ScratchCardCell[map.Length];

        // Rows are computed by integer division, so width must be non-zero. Example: 12 entries
        // with width 4 give 3 rows, each cell CardSize.x/4 wide and CardSize.y/3 tall.
        int columns = mainVO.width;
        var size = CalculateItemSize(columns, (allMasks.Length/columns));
        for (int i = 0; i < map.Length; i++) {
            var goTmp = NGUITools.AddChild(go_cellContainer, go_cellPrefab).GetComponent<ScratchCardCell>();

            goTmp.SetItemSize(size);

            goTmp.Index = i;
            goTmp.OnClickEvent += CellSelected;

            // Lays cells left to right, then downward. Example with 4 columns: index 5 sits at
            // (size.x*1, -size.y*1).
            goTmp.transform.localPosition = new Vector3(size.x*(i%columns), -size.y*(i/columns), 0);

            goTmp.GetComponent<BoxCollider>().enabled = !isTimeUp;

            allMasks[i] = goTmp;

            // Also writes the state back into mainVO.map.
            SetSingleCell(i, map[i]);

            yield return null;
        }

        // Scales the selector to exactly one cell.
        go_selector.transform.localScale = size;

        tex_cardMask.gameObject.SetActive(false);

        var cardId = mainVO.cardId;
        SetCard(cardId);

        inCreateing = false;
    }

    private void SetCard(int cardId) {
        var cardVO = GDSProxy.Instance.gds_GetCard(cardId);
        var version = cardVO.OTAVersion;

        // Loads the card image at the 640x960 size using the card's OTA version from the game
        // data.
        ota_card.SetCardRes(cardId.ToString(), Card.CardSizeT.SIZE_640_960, version);
    }

    private Vector2 CalculateItemSize(int col, int row) {
        return new Vector2()
        {
            x = CardSize.x / col,
            y = CardSize.y / row
        };
    }

    /// <summary>
    /// Reapplies every mainVO.map entry to its cell. It assumes the map and allMasks have the same
    /// length.
    /// </summary>
    private void UpdateAllMaps() {
        var maps = mainVO.map;
        for (int i = 0; i < allMasks.Length; i++) {
            SetSingleCell(i, maps[i]);
        }
    }

    private void SetSingleCell(int index, int state) {
        allMasks[index].SetContent(state);
        mainVO.map[index] = state;
    }

    private void Clear() {
        // DestroyImmediate removes the child at once, so childCount shrinks each pass. Deferred
        // Destroy would leave the count unchanged and never end the loop.
        while (go_cellContainer.transform.childCount > 0) {
            DestroyImmediate(go_cellContainer.transform.GetChild(0).gameObject);
        }
    }

    private void CellSelected(ScratchCardCell sender) {
        curSelected = sender;
        SetSelector(curSelected.transform);

        // Sent with no body or type, which the mediator treats as a request to show the scratch
        // confirmation.
        ApplicationFacade.Instance.SendNotification(ScratchCardsMediator.SCRATCH_CARD);
    }

    private void ShowRewardTips(string tips, int disableTime = 5) {

        // A null or empty tip hides the panel. A non-empty tip is shown and hidden again after
        // disableTime seconds (5 gives 5000 ms).
        bool isShow = !string.IsNullOrEmpty(tips);

        go_rewardTips.SetActive(isShow);
        lab_rewardTips.text = isShow ? tips : null;

        if (isShow) {
            FPSDisplay.SetTimeout(disableTime*1000, () => { ShowRewardTips(null); });
        }
    }

    private void SetSelector(Transform target) {
        go_selector.SetActive(target != null);

        if (target != null) {
            // Copies the target's world position, then forces local z to 0 so only x and y follow
            // the cell.
            go_selector.transform.position = target.position;

            Vector3 pos = go_selector.transform.localPosition;
            pos.z = 0;
            go_selector.transform.localPosition = pos;
        }
    }

    private void ShowDropItems(DropVO dropVO) {
        var rewardList = dropVO != null ? dropVO.ConvertToRewardBaseVOs() : null;

        // Fills slots in order and clears the rest with null. Rewards beyond the number of slots
        // are not shown.
        int length = rewardList != null ? rewardList.Count : 0;
        for (int i = 0; i < dropItemsView.Length; i++) {
            dropItemsView[i].SetContent(i < length ? rewardList[i] : null);
        }
    }

    ScratchCardCell curSelected;
    ScratchCardsMainVO mainVO;

	void Start () {
	    Reset();
	    CardSize = ota_card.transform.localScale;
	}

    private void Reset() {
        ShowRewardTips(null);
        SetSelector(null);
    }

    private void SetItemCountLable(int itemId, bool hide = false) {
        // When hide is true the label is blanked; otherwise it shows the player's count of the
        // item with id itemId.
        if (hide) {
            lab_itemCount.text = null;
            return;
        }

        var proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        int count = proxy.GetItemCount(itemId);
        lab_itemCount.text = DataStr.getString("cardScratch.hint.itemsLeft", count);
    }

    private void OnCountDownTimeUp(GameObject sender) {
        // This unbraced if governs the whole foreach. SetContent calls this method with a null
        // sender when time is already up.
        if(allMasks != null && !inCreateing)
        foreach (var mask in allMasks) {
            mask.GetComponent<BoxCollider>().enabled = false;
        }

        SetHideCountDown();
    }

    private void OnHideTimUp(GameObject sender) {
        if (OnHideTimeUp != null) {
            OnHideTimeUp();
        }
    }

    private void SetHideCountDown() {
        // The second countdown runs over mainVO.hideCountDown and raises OnHideTimeUp when it
        // ends.
        timeCountDown.SetCountDown(mainVO.hideCountDown, OnHideTimUp)
                     .SetString(DataStr.getString("eventTime.interfaceLasted") + " : ");
    }
}
