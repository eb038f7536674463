/*
 * Shows a pageable set of offers. Each page has a title, description, numbered reward list, reward
 * icons, purchase limit, countdown and localized price. The panel flies in from, and back to, a
 * point given by HomePanelMediator. setContent stores the offers and picks the page, then
 * UpdateCurrentContent rebuilds the page and reports an OT_VIEW action. Fly-in moves first and
 * then scales, while fly-out scales first and then moves; Update fades the background from the
 * current scale while the static IsInAnimation lock is set. Animation ends, closes and views are
 * reported through actionHandler, and the lock and touch block are cleared on end and on disable.
 */
using System.Collections;
using System.Collections.Generic;
using PrivetorLab.KPay;
using PrideRo;
using UnityEngine;
using Utils = PrideRo.Utils;

public class OfferToolView : MonoBehaviour {
  public PrivetorLab.Core.IActionHandler actionHandler;

  public const string OT_CLOSE = "ot_close";
  public const string OT_VIEW = "ot_view";
  const int cardshowcount = 8;
  const int itemshowcount = 8;
  const int rewardshowcount = 8;
  /// <summary>
  /// Clip ranges are centre x, centre y, width and height; the small one is used when there are
  /// rewards to show.
  /// </summary>
  Vector4 clipRangeSmall = new Vector4(733, -197, 360, 220);
  Vector4 clipRangeLarge = new Vector4(733, -275, 360, 376);

  MultiOfferToolVO offerVO;

  public CountDownLabel cdTimeLabel;
  public UILabel l_title;
  public UILabel l_desc;
  public UILabel l_itemName;

  public OTA_UITexture leftTexutre;

  public List<CommonReward> m_rewardItems;
  public UIPanel m_clipPanel;
  public Transform m_bottomrightTrans;
  public Transform m_scrollViewTrans;
  public BoxCollider m_dragCollider;
  public UILabel m_pageLabel;
  private int m_currentPage;
  private int m_maxPage;

  public GameObject m_purchaseTimesObj;
  public UILabel m_purchaseTimesLabel;

  public TweenPosition posTween; //this tween is for x, y, z
  public TweenScale scaleTween;
  public Transform flyPivotTransf;
  public int showId;

  public int currentPage;
  public OfferToolVONew currentOffer;
  public Payout currentPayout;
  public KPayProduct currentProduct;
  public UILabel getNowLabel;
  public UILabel priceLabel;

  public UISprite bg_texture; //new background texture

  float posdiffer = 1000.0f;
  float scalediffer = 1.0f;
  float flyinPosSec = 0.5f;
  float flyinScaleSec = 0.7f;
  float flyoutPosSec = 0.4f;
  float flyoutScaleSec = 0.4f;
  /// <summary>
  /// Scale windows for the background fade: below the first value it is transparent, and at or
  /// above the second it is fully opaque.
  /// </summary>
  float[] flyinScaleSection = new float[2] {0.9f, 1.0f};
  float[] flyoutScaleSection = new float[2] {0.5f, 1.0f};
  /// <summary>
  /// Static, so every instance shares this lock.
  /// </summary>
  public static bool IsInAnimation = false; //for animation lock
  Vector3 beginAnimScale = new Vector3(0.01f, 0.01f, 0.01f);
  public bool flyinorout = true; //true for fly-in, false for fly-out
  /// <summary>
  /// Multiplies every background alpha, so fully opaque is 0.6.
  /// </summary>
  float param = 0.6f; // alpha parameter

  public void DoEnable(string bgname) {
    // The material is cleared before the new background is loaded by name.
    leftTexutre.texture.material = null;
    leftTexutre.SetManualReleaseMiscRes(bgname, true);
  }

  void Start() {
    // set handler for watching card details
    foreach (CommonReward reward in m_rewardItems) {
      // A single click on a reward slot opens the card browser, but only when the slot holds a
      // card.
      reward.GetComponent<UIClicker>().singleClickHandler += OnClickCard;
    }    
  }

  void OnClickCard(System.Object obj, System.EventArgs arg) {
    CommonReward commonReward = ((UIClicker)obj).gameObject.GetComponent<CommonReward>();
    if (commonReward != null && commonReward.IsCard() && commonReward.Data.card != null) {
      ApplicationFacade.Instance.SendNotification("showCardBrowser", commonReward.Data.card);
    }
  }

  public void setContent(MultiOfferToolVO otvo) {
    offerVO = otvo;
    SetPageContent();
    // SetPageContent must run first, because UpdateCurrentContent reads currentPage.
    UpdateCurrentContent();
  }

  // for background transparency control of new background texture
  void Update() {
    if (IsInAnimation) {
      if (flyinorout) { //fly-in
        if (posTween.transform.localScale.x >= (flyinScaleSection[1])) {
          SetBackgroundAlpha(1.0f);
        } else if ((posTween.transform.localScale.x >= (flyinScaleSection[0]) && (posTween.transform.localScale.x < flyinScaleSection[1]))) {
          // Fades linearly across the window: a scale of 0.95 gives (0.95 - 0.9) / 0.1 = 0.5,
          // which shows as 0.3 after the 0.6 factor.
          float alpha = (posTween.transform.localScale.x - flyinScaleSection[0]) / (flyinScaleSection[1] - flyinScaleSection[0]);
          SetBackgroundAlpha(alpha);
        } else {
          SetBackgroundAlpha(0.0f);
        }
      } else { //fly-out
        if (posTween.transform.localScale.x >= (flyoutScaleSection[1])) {
          SetBackgroundAlpha(1.0f);
        } else if (posTween.transform.localScale.x < flyoutScaleSection[1] && posTween.transform.localScale.x >= flyoutScaleSection[0]) {
          // The same fade over 0.5 to 1.0: a scale of 0.75 gives 0.5.
          float alpha = (posTween.transform.localScale.x - flyoutScaleSection[0]) / (flyoutScaleSection[1] - flyoutScaleSection[0]);
          SetBackgroundAlpha(alpha);
        } else {
          SetBackgroundAlpha(0.0f);
        }
      }
    }
  }

  public void BeginAnimation() {
    // Starts nearly invisible, with the background shown but transparent until the scale grows.
    posTween.transform.localScale = beginAnimScale;

    SetBackgroundAlpha(0.0f);
    SetBackground(true);

    IsInAnimation = true;
    flyinorout = true;
    StartCoroutine(BeginCorutineAnim());
  }

  private IEnumerator BeginCorutineAnim() {
    // this will wait one frame, which is necessary
    yield return null;

    // set the from and to position
    flyPivotTransf.position = (ApplicationFacade.Instance.RetrieveMediator("HomePanelMediator") as HomePanelMediator).GetOfferFlyFromPos();
    posTween.transform.localPosition = flyPivotTransf.localPosition;
    posTween.from = posTween.transform.localPosition;
    // The fly-in target is fixed at (480, -320, 0) in local space.
    posTween.to = new Vector3(480f, -320f, 0);
    posTween.ResetToBegin();
    posTween.callWhenFinished = string.Empty;
    posTween.duration = flyinPosSec;

    scaleTween.transform.localScale = beginAnimScale;
    scaleTween.from = beginAnimScale;
    scaleTween.to = Vector3.one;
    scaleTween.ResetToBegin();
    // Only the scale tween finishes the fly-in, by calling OnScaleAnimationEnd.
    scaleTween.callWhenFinished = "OnScaleAnimationEnd";
    scaleTween.duration = flyinScaleSec;

    // play the first posTween
    posTween.Play(true);

    // Waits until the position is within posdiffer (1000) units of the target before starting the
    // scale tween.
    while (Vector3.Magnitude(posTween.transform.localPosition - posTween.to) > posdiffer) {
      yield return null;
    }

    OnPositionAnimationEnd();
  }

  public void OnPositionAnimationEnd() {
    // start the second scaleTween
    scaleTween.Play(true);
  }

  public void OnScaleAnimationEnd() {
    IsInAnimation = false;
    MainContainer.DisableTouch(false);

    if (actionHandler != null) {
      actionHandler.handleAction("animEnd", null, this);
    }
  }

  void ReloadTexture() {
    foreach (CommonReward reward in m_rewardItems) {
      reward.SetContent(reward.Data);
    }
  }

  public void BeginReverseAnimation() {
    // Hides the main container background and blocks touch until OnReversePosAnimationEnd.
    MainContainer._instance.background.gameObject.SetActive(false);
    flyinorout = false;
    IsInAnimation = true;
    StartCoroutine(ReverseAnim());
    MainContainer.DisableTouch(true);
  }

  private IEnumerator ReverseAnim() {
    // set the animation parameter, should be treated carefully
    flyPivotTransf.position = (ApplicationFacade.Instance.RetrieveMediator("HomePanelMediator") as HomePanelMediator).GetOfferFlyFromPos();
    posTween.to = flyPivotTransf.localPosition;
    posTween.from = posTween.transform.localPosition;
    posTween.ResetToBegin();
    // The move tween finishes the fly-out, by calling OnReversePosAnimationEnd.
    posTween.callWhenFinished = "OnReversePosAnimationEnd";
    posTween.duration = flyoutPosSec;

    // also revert the scale animation at the same time
    scaleTween.to = scaleTween.from;
    scaleTween.from = Vector3.one;
    scaleTween.callWhenFinished = string.Empty;
    scaleTween.ResetToBegin();
    scaleTween.duration = flyoutScaleSec;

    // start the animation
    scaleTween.Play(true);

    // Starts the move once the scale is within scalediffer (1.0) of its target.
    while (scaleTween.transform.localScale.x - scaleTween.to.x > scalediffer) {
      yield return null;
    }

    OnReverseScaleAnimationEnd();
  }

  public void OnReverseScaleAnimationEnd() {
    posTween.Play(true);
  }

  public void OnReversePosAnimationEnd() {
    IsInAnimation = false;
    MainContainer.DisableTouch(false);

    if (actionHandler != null) {
      actionHandler.handleAction("animReverseEnd", null, this);
    }
  }

  string GetRewardIndexString(ref int index) {
    string ret = string.Empty;
    // Writes the number with padding and advances index. 9 gives a line break, two spaces, "9."
    // and three spaces, and leaves index at 10; 10 gives "10." and one space.
    ret = "\n  " + index + "." + (index++ < 10 ? "   " : " ");
    return ret;
  }
  void SortShowItems(QuestRewardNewVO[] voArray) {
    // voArray must be no longer than m_rewardItems; its length is capped at rewardshowcount.
    for (int i = 0; i < voArray.Length; i++) {
      m_rewardItems[i].SetContent(voArray[i]);
    }

    for (int j = 0; j < m_rewardItems.Count; j++) {
      // Slots past the reward count are hidden, so a shorter page does not keep icons from the
      // page before.
      m_rewardItems[j].gameObject.SetActive(j < voArray.Length);
    }
  }

  void AdjustPanelClippingRange(bool bsmall) {
    Vector4 thisrange = bsmall ? clipRangeSmall : clipRangeLarge;
    m_clipPanel.clipRange = thisrange;
    m_dragCollider.center = new Vector3(thisrange.x, thisrange.y, 0);
    m_dragCollider.size = new Vector3(thisrange.z, thisrange.w, 0);
    // Pins the bottom-right marker to the clip corner: the small range gives (733 + 180, -197 -
    // 110 + 1) = (913, -306).
    m_bottomrightTrans.localPosition = new Vector3(thisrange.x + thisrange.z / 2, thisrange.y - thisrange.w / 2 + 1, 0);

    // change the scrollbar size
    m_scrollViewTrans.localScale = new Vector3(1, thisrange.w / clipRangeSmall.w, 1);
  }

  protected void onClick() {
    if (actionHandler != null) {
      actionHandler.handleAction(string.Empty, null, this);
    }
  }

  protected void onClose() {
    if (actionHandler != null) {
      actionHandler.handleAction(OT_CLOSE, null, this);
    }
  }

  void UpdateCurrentContent() {
    // update ot content by current offer
    currentOffer = offerVO.offers[currentPage-1];

    // update background
    DoEnable(currentOffer.bgName);

    m_bottomrightTrans.parent.localPosition = Vector3.zero;
    Utils.SetLabel(l_title, currentOffer.title);
    Utils.SetLabel(l_desc, currentOffer.desc);

    int index = 1;
    string reward = string.Empty;

    // collect the virtual item rewards by their subtype
    Dictionary<int, int> extras = new Dictionary<int, int>();
    // Virtual rewards are keyed by subtype: 1 AP, 2 BP, 3 EXP, 4 gold, 5 friend points, 6 gems, 10
    // world gems. Zero amounts are left out.
    if (currentOffer.reward.AP > 0) {
      extras.Add(1, currentOffer.reward.AP);
    }
    if (currentOffer.reward.BP > 0) {
      extras.Add(2, currentOffer.reward.BP);
    }
    if (currentOffer.reward.EXP > 0) {
      extras.Add(3, currentOffer.reward.EXP);
    }
    if (currentOffer.reward.gold > 0) {
      extras.Add(4, currentOffer.reward.gold);
    }
    if (currentOffer.reward.friendPoint > 0) {
      extras.Add(5, currentOffer.reward.friendPoint);
    }
    if (currentOffer.reward.gems > 0) {
      extras.Add(6, currentOffer.reward.gems);
    }
    if (currentOffer.reward.worldgems > 0) {
      extras.Add(10, currentOffer.reward.worldgems);
    }

    // prepare the quests according to the rewards
    int cardCnt = (currentOffer.reward.card == null || currentOffer.reward.card.Length == 0) ? 0 : Mathf.Min(cardshowcount, currentOffer.reward.card.Length);
    int itemCnt = (currentOffer.reward.item == null || currentOffer.reward.item.Length == 0) ? 0 : Mathf.Min(itemshowcount, currentOffer.reward.item.Length);
    // Holds at most eight entries, filled in the order virtual rewards, cards, items. With 3
    // virtual rewards, 6 cards and 2 items, min(11, 8) = 8, so 5 cards and no items are shown.
    int cnt = Mathf.Min(extras.Count + cardCnt + itemCnt, rewardshowcount);
    QuestRewardNewVO[] quests = new QuestRewardNewVO[cnt];
    int pos = 0;

    foreach (int subtype in extras.Keys) {
      if (pos >= cnt) {
        break;
      }
      quests[pos] = new QuestRewardNewVO();
      quests[pos].extra = new RewardItemVO();
      // Type 3 marks a virtual reward and type 1 an item; the text loop below picks its name key
      // from this type.
      quests[pos].extra.type = 3;
      quests[pos].extra.subtype = subtype;
      quests[pos].count = extras[subtype];
      pos++;
    }

    if (currentOffer.reward.card != null) {
      int cards = Mathf.Min(cardshowcount, currentOffer.reward.card.Length);
      for (int i = 0; i < cards && pos < cnt; i++, pos++) {
        quests[pos] = new QuestRewardNewVO();
        quests[pos].card = currentOffer.reward.card[i];
        quests[pos].count = currentOffer.reward.card[i].count;
      }
    }

    if (currentOffer.reward.item != null) {
      int items = Mathf.Min(itemshowcount, currentOffer.reward.item.Length);
      for (int i = 0; i < items && pos < cnt; i++, pos++) {
        quests[pos] = new QuestRewardNewVO();
        quests[pos].extra = new RewardItemVO();
        quests[pos].extra.type = 1;
        quests[pos].extra.subtype = currentOffer.reward.item[i].itemId;
        quests[pos].count = currentOffer.reward.item[i].count;
      }
    }

    // build the reward text
    for (int i = 0; i < quests.Length; i++) {
      if (quests[i].card != null) {
        // Each entry becomes a line such as "index. name x count", with the name looked up by id.
        reward = reward + GetRewardIndexString(ref index) + DataStr.getString("card.name." + quests[i].card.id) + " x " + quests[i].count;
      } else if (quests[i].extra != null) {
        string prefix = string.Empty;
        if (quests[i].extra.type == 1) {
          // item
          prefix = "item.name.";
        } else if (quests[i].extra.type == 3) {
          // vitem
          prefix = "vitem.name_3.sub_";
        }
        reward = reward + GetRewardIndexString(ref index) + DataStr.getString(prefix + quests[i].extra.subtype) + " x " + quests[i].count;
      }
    }

    Utils.SetLabel(l_itemName, reward);
    Vector3 labelposition = l_itemName.transform.localPosition;
    // Places the reward text just under the description, using the description's rendered height
    // times its scale, raised by 10.
    labelposition.y = l_desc.transform.localPosition.y - NGUIMath.CalculateRelativeWidgetBounds(l_desc.transform).size.y * l_desc.transform.localScale.y + 10;
    l_itemName.transform.localPosition = labelposition;

    SortShowItems(quests);
    // The small clip range is used when there is any reward, and the large one otherwise.
    AdjustPanelClippingRange(quests.Length > 0);

    m_purchaseTimesObj.SetActive(currentOffer.showPurchaseTimes);
    UpdatePurchaseTimesLabel();
    // set price according to the local currency
    UpdatePrice();

    // update texts based on offer layout
    cdTimeLabel.gameObject.SetActive(currentOffer.showCountdown);
    priceLabel.gameObject.SetActive(currentOffer.showCurrency);
    // Shows either the price or the get-now text, never both.
    getNowLabel.gameObject.SetActive(!currentOffer.showCurrency);

    if (actionHandler != null) {
      actionHandler.handleAction(OT_VIEW, currentOffer.offerId, this);
    }
  }

  void UpdatePurchaseTimesLabel() {
    // A total of zero is shown as "1/1".
    if (currentOffer.purchaseTotalTimes == 0) {
      m_purchaseTimesLabel.text = string.Format(DataStr.getString("Offer.limit"), "1/1");
    } else {
      m_purchaseTimesLabel.text = string.Format(DataStr.getString("Offer.limit"), currentOffer.purchaseLeftTimes + "/" + currentOffer.purchaseTotalTimes);
    }
  }

  void SetPageContent() {
    if (offerVO != null && offerVO.offers.Length > 0) {
      // On the first call the page starts at the first offer. Later calls keep the current offer's
      // page if that offer is still in the new list, and fall back to page 1 otherwise.
      if (currentOffer == null) {
        currentOffer = offerVO.offers[0];
        currentPage = 1;
      } else {
        currentPage = 1;
        for (int i = 0; i < offerVO.offers.Length; i++) {
          if (offerVO.offers[i] == currentOffer) {
            currentPage = i + 1;
            break;
          }
        }
      }

      SetPageNumLabel();
    }
  }

  public void UpdatePrice() {
    if (currentOffer == null) {
      return;
    }
    // Cleared first, so any failed lookup below leaves an empty price and a null payout and
    // product.
    currentPayout = null;
    currentProduct = null;
    priceLabel.text = string.Empty;
    if (PaymentProxy.payoutResponse == null || PaymentProxy.payoutResponse.result == null || PaymentProxy.payoutResponse.result.packages == null) {
      return;
    }
    if (PaymentProxy.allProducts == null) {
      return;
    }
    foreach (Payout payout in PaymentProxy.payoutResponse.result.packages) {
      // The payout is matched by comparing its currency field with the offer's first package
      // entry.
      if (payout.currency == currentOffer.package[0]) {
        currentPayout = payout;
        break;
      }
    }
    if (currentPayout == null) {
      return;
    }
    foreach (KPayProduct product in PaymentProxy.allProducts) {
      // The store product is then found by the payout's product id, and its formatted price fills
      // the label.
      if (product.productIdentifier == currentPayout.itunes_productid) {
        currentProduct = product;
        break;
      }
    }
    if (currentProduct == null) {
      return;
    }
    priceLabel.text = string.Format(DataStr.getString("Offer.price"), currentProduct.formattedPrice);
  }

  void SetPageNumLabel() {
    m_pageLabel.text = currentPage + "/" + offerVO.offers.Length;
  }

  void PageLeft() {
    // Paging stops at the first and the last page.
    if (currentPage == 1) {
      return;
    }

    currentPage--;
    SetPageNumLabel();
    UpdateCurrentContent();
  }

  void PageRight() {
    if (currentPage == offerVO.offers.Length) {
      return;
    }

    currentPage++;
    SetPageNumLabel();
    UpdateCurrentContent();
  }

  void OnDisable() {
    // Releases the shared lock and the touch block, so disabling the panel mid-animation leaves
    // touch enabled.
    IsInAnimation = false;
    MainContainer.DisableTouch(false);
  }

  public void SetBackground(bool isShow) {
    bg_texture.gameObject.SetActive(isShow);
  }

  public void SetBackgroundAlpha(float fAlpha) {
    bg_texture.alpha = fAlpha*param; // use external alpha variation
  }
}
