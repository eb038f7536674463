/*
 * Builds and drives the gem shop panel. PaymentItem is one payout cell: SetContents fills it from
 * a Payout, SetTex chooses offer or normal art, UpdatePrice adds the store price, and clicks go
 * out through onGemsItemClick. PaymentPanelView.SetContent rewrites the payout list, sorts offers
 * first, destroys the old cells and creates new ones. Offer cells go under offerRoot and the rest
 * under payoutRoot, and then the focused or first cell is selected. Buy clicks go to
 * actionHandler. On purchase success or offer timeout, offer purchase counts are decremented or
 * the offer group is removed, and the rows, split line and selection are updated.
 */
using System.Collections.Generic;
using PrivetorLab.Core;
using PrivetorLab.KPay;
using PrideRo;

public class PaymentItem : UnityEngine.MonoBehaviour
{
	public UILabel gems;
	public UITexture gemsIcon;
	public UILabel cost;
	public UISprite light;
	public UILabel special;
	public UnityEngine.GameObject specialTipContainer;

	//----offer--
	public UnityEngine.GameObject offerButtonObj;
	public UnityEngine.GameObject go_normalBg;
	public UnityEngine.GameObject go_offerBg;
	public OTA_UITexture otaOfferIcon;
	
	public delegate void clickDelegate(PaymentItem item);
	public clickDelegate onGemsItemClick;
	
	public KPayProduct storeData;
	public Payout payoutData;
	
	void Start ()
	{
		UIEventListener.Get(this.gameObject).onClick = this.OnButtonClick;
	}
	
	public void SetContents(Payout payout)
	{
		this.payoutData = payout;
		
		gems.text = payout.currency.ToString() ;
		// Hides the gem count when currency is zero or negative.
		this.gems.gameObject.SetActive(payout.currency > 0);
		
		// The cost stays blank until UpdatePrice supplies the store's formatted price.
		Utils.SetLabel(cost, string.Empty);
		
		Utils.SetTexture(gemsIcon, payout.gemsIcon, false, false);

		bool hasSpecail = !string.IsNullOrEmpty(payout.special); 
		this.specialTipContainer.SetActive(hasSpecail);
		if (hasSpecail)
		{
			Utils.SetLabel(special, payout.special);
		}

		SetTex();
	}

	public void SetTex()
	{
		if (this.payoutData == null)
			return;

		// A non-null offers field marks an offer cell. The month item also gets one in
		// CreatePayoutImage, so it uses the offer background but keeps its gem icon and shows
		// neither offer icon. An offer with an imgId shows the downloaded OTA image; one without
		// shows offerButtonObj.
		bool hasOffer = payoutData.offers != null;
		bool isMonthVip = this.payoutData.IsMounthItem();
		bool isHasOffereIcon = hasOffer && !isMonthVip && !string.IsNullOrEmpty(payoutData.imgId);
		bool isHasNormalIcon = hasOffer && !isMonthVip && string.IsNullOrEmpty(payoutData.imgId);
		offerButtonObj.SetActive(isHasNormalIcon);
		otaOfferIcon.gameObject.SetActive(isHasOffereIcon);
		this.gemsIcon.gameObject.SetActive(!hasOffer || isMonthVip);
		this.go_offerBg.SetActive(hasOffer);
		this.go_normalBg.SetActive(!hasOffer);
		if (isHasOffereIcon)
		{
			this.otaOfferIcon.SetMiscRes(payoutData.imgId, false, AssetPoolId.DEFAULT, true, null);
		}
	}

	public void Clean()
	{
		if (gemsIcon != null)
		{
			TextureHelper.UnloadTexture(gemsIcon);
		}
	}
	
	public void UpdatePrice(KPayProduct product)
	{
		this.storeData = product;
		
		Utils.SetLabel(cost, product.formattedPrice);
	}

	public int GetOfferId()
	{
		// Returns -1 for cells without an offer, so FindSameOffers(-1) gathers all non-offer
		// cells.
		int offerId = -1;
		if (this.payoutData != null && this.payoutData.offers != null)
		{
			offerId = this.payoutData.offers.offerId;
		}
		return offerId;
	}

	void OnButtonClick(UnityEngine.GameObject go)
	{
		if (this.onGemsItemClick != null)
		{
			this.onGemsItemClick(this);
		}
	}
}
public class PaymentPanelView : UnityEngine.MonoBehaviour, IRefreshView
{
	public PaymentItem itemPrefab;
	public ItemObj itemObjPrefab;
	public UIImageButton btn_buy;
	public UnityEngine.GameObject go_buy_highlight;
	public UnityEngine.GameObject go_cardRoot;
	public UILabel midTip;
	public UIDraggablePanel dragPanel;
	public UITable payoutRoot;
	public UITable offerRoot;
	public UIGrid grid;
	public UILabel offerLab;
	public UnityEngine.GameObject couponRewardPrefab;
	public CouponReward couponReward;

	public IActionHandler actionHandler;

	public PaymentDetailView paymentDetail;
	public UnityEngine.GameObject go_splitLine;
	public UITexture TopBg;

	readonly int PerLineItemCount = 3;
	private List<PaymentItem> itemList = new List<PaymentItem>();
	private List<UnityEngine.GameObject> itemGOList = new List<UnityEngine.GameObject>();
	private List<ItemObj> itemObjList = new List<ItemObj>();
	private PaymentItem mActiveItem;
	private readonly UnityEngine.Vector2 splieLineOffset = new UnityEngine.Vector2(0, -270);
	/// <summary>
	/// The setter switches off the highlight on every other cell and refreshes the right panel for
	/// the new one. Assigning null only stores it. OnItemClick turns the chosen cell's highlight on
	/// afterwards.
	/// </summary>
	private PaymentItem ActiveItem
	{
		get
		{
			return this.mActiveItem;
		}
		set
		{
			this.mActiveItem = value;
			if (itemList != null && value != null)
			{
				PaymentItem payItem;
				for (int i = 0; i < itemList.Count; i++)
				{
					payItem = itemList[i];
					if (mActiveItem != payItem)
					{
						payItem.light.gameObject.SetActive(false);
					}
					if (payItem == value)
					{
						UpdateRightPanel(payItem);
					}
				}
			}
		}

	}

	void Start ()
	{
		Utils.BindButtonClickEvent(this.btn_buy.gameObject, "OnBuyClick", this.gameObject);
		// The coupon reward popup is created from its prefab, placed at z -500 and kept hidden
		// until a paymentShowCouponRewards notification shows it.
		this.couponReward = (UnityEngine.Object.Instantiate(this.couponRewardPrefab) as UnityEngine.GameObject).GetComponent<CouponReward>();
		this.couponReward.transform.parent = this.gameObject.transform;
		this.couponReward.transform.localScale = UnityEngine.Vector3.one;
		this.couponReward.transform.localPosition = new UnityEngine.Vector3(this.couponReward.transform.localPosition.x, this.couponReward.transform.localPosition.y, -500);
		this.couponReward.gameObject.SetActive(false);
		Utils.SetTexture(this.TopBg, "Texture/Payment/payment_bg", false, false);
		// When the detail view reports that the offer time is up, ActiveItemTimeUp removes the
		// active offer's group.
		this.paymentDetail.SetTimeUpListener(new System.Action<UnityEngine.GameObject>(this.ActiveItemTimeUp));
	}
	
	public void SetContent(PayoutVO payoutResponse)
	{
		if(payoutResponse == null)
			return;
		// Records when the manifest arrived; UpdateRewards passes the seconds elapsed since then
		// to the detail view.
		timeStamp = UnityEngine.Time.realtimeSinceStartup;

		List<Payout> payouts = payoutResponse.result.packages;
		// CreatePayoutImage edits payouts in place. Because the sort then places offers first, the
		// first offerItemCount entries are exactly the offer cells.
		CreatePayoutImage(payouts, payoutResponse.offers);
		
		this.SortPayoutItem(payouts);

		this.ClearEventsList();
		this.offerItemCount = HasOfferPayoutCount(payouts);
		
		for (int i = 0; i < payouts.Count; i ++)
		{
			if (i < offerItemCount)
				this.itemList.Add(this.CreatePayoutItem(payouts[i], this.offerRoot.gameObject));
			else
				this.itemList.Add(this.CreatePayoutItem(payouts[i], this.payoutRoot.gameObject));
		}
		
		this.RepositionPaymentItem();
		
		// SetFoucItem consumes PaymentProxy.focusId; without a match the first cell is selected,
		// which needs at least one payout.
		if (!this.SetFoucItem(ref PaymentProxy.focusId))
		{
				OnItemClick(itemList[0]);
		}
		this.ResetLeftPanelPosition();
	}

	private void ResetLeftPanelPosition()
	{
		this.payoutRoot.repositionNow = true;
		this.dragPanel.resetPosition = true;
	}
	private PaymentItem CreatePayoutItem(Payout payoutVO, UnityEngine.GameObject itemParent)
	{
		PaymentItem item = NGUITools.AddChild(itemParent, this.itemPrefab.gameObject).GetComponent<PaymentItem>();
		item.SetContents(payoutVO);
		item.onGemsItemClick = new PaymentItem.clickDelegate(this.OnItemClick);
		return item;
	}

	public void ClearEventsList()
	{
		this.payoutRoot.Reposition();
		this.dragPanel.ResetPosition();

		// DestroyImmediate removes the old cells at once instead of at frame end, so only the new
		// cells remain as children.
		foreach (PaymentItem item in this.itemList)
		{
			item.Clean();
			UnityEngine.Object.DestroyImmediate(item.gameObject);
		}
		foreach (UnityEngine.GameObject go in this.itemGOList)
		{
			UnityEngine.Object.DestroyImmediate(go.gameObject);
		}
		this.itemList.Clear();
		this.itemGOList.Clear();
		this.dragPanel.ResetPosition();
	}

	public void UpdatePrice(List<KPayProduct> products)
	{
		// Cells are matched to products by itunes_productid. Matched cells are activated and
		// priced; unmatched cells keep their state and a blank cost.
		foreach(PaymentItem item in this.itemList)
		{
			string productId = item.payoutData.itunes_productid;
			KPayProduct findProduct = products.Find(obj => obj.productIdentifier == productId);
			if (findProduct != null)
			{
				item.gameObject.SetActive(true);
				item.UpdatePrice(findProduct);
			}
		}
	}

	public void UpdateRightPanel(PaymentItem item)
	{
		Payout payout = item.payoutData;
		string[] splitArray = payout.itunes_productid.Split(new char[] { '.' });
		if (splitArray.Length < 1)
		{
			return;
		}

		Utils.SetLabel(this.midTip, string.Empty);
		string description = payout.description;

		// Hides the card area and shows the payout description in midTip before the reward detail
		// is updated.
		this.go_cardRoot.SetActive(false);

		Utils.SetLabel(this.midTip, description);
		this.UpdateRewards(item);
	}

	public void OnItemClick(PaymentItem item)
	{
		this.ActiveItem = item;
		this.go_buy_highlight.SetActive(true);
		item.light.gameObject.SetActive(true);
	}

	public void OnBuyClick()
	{
		this.go_buy_highlight.SetActive(false);
		if (ActiveItem != null)
		{
			this.actionHandler.handleAction(ActionCommands.payment_ac_buy, this.ActiveItem, this);
		}
	}
	
	public void OnCloseClick()
	{
		this.actionHandler.handleAction(ActionCommands.payment_close_dialog, null, this);
	}

	private void OnClickVipPopup(UnityEngine.GameObject obj)
	{
		if(actionHandler != null) {
			actionHandler.handleAction(ActionCommands.payment_vip_detail, null, this);
		}
	}

	private float timeStamp;
	public void UpdateRewards(PaymentItem item)
	{
		Payout payout = item.payoutData;
		float timePassed = UnityEngine.Time.realtimeSinceStartup - timeStamp;
		paymentDetail.SetContent(payout, timePassed);
	}

	public void ClearRewards()
	{
		this.grid.Reposition();
		
		foreach (ItemObj item in this.itemObjList)
		{
			if (item != null && item.gameObject != null)
			{
				item.Clean();
				TextureHelper.UnloadTexture(item.image);
				UnityEngine.Object.DestroyImmediate(item.gameObject);	
			}
		}
	}

	/// <summary>
	/// Focus ids have the form "BuyGems_" plus gemsId, so gemsId 5 matches "BuyGems_5". The id is
	/// cleared through ref whether or not it matched, so a focus request is applied once.
	/// </summary>
	public bool SetFoucItem(ref string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return false;
		}
		
		string curId = string.Empty;
		bool isSetFocus = false;
		foreach (PaymentItem item in this.itemList)
		{
			curId = "BuyGems_" + ((item != null && item.payoutData != null) ? item.payoutData.gemsId : -1);
			if (curId == id)
			{
				this.OnItemClick(item);
				isSetFocus = true;
				break;
			}
		}
		id = string.Empty;
		return isSetFocus;
	}

	#region NewPayoutVO
	private int offerItemCount = 0;
	/// <summary>
	/// Clears the offer data of every payout. Takes the month item (or index 0 if there is none)
	/// out, tags it with an offer, and clones the first payout matching each offer package gemsId.
	/// Drops remaining payouts whose state is 0, then appends the tagged entries. Example: [A
	/// month, B gems 10, C gems 20] with an offer package [20] ends as [B, C, A, C-offer], before
	/// state filtering.
	/// </summary>
	private void CreatePayoutImage(List<Payout> payouts, Offer[] offers)
	{
		if (payouts == null) return;
		List<Payout> newLi = new List<Payout>();
		Payout mounth = null;
		int mounthIndex = FindMounthIndex(payouts);
		foreach (Payout payout in payouts)
		{
			payout.offerId = null;
			payout.offers = null;
		}
		Payout mouthItem = payouts[mounthIndex];
		// purchaseLeftTimes -1 is never decremented by BuyGemsSuccessed, so the month entry never
		// reaches 0 and is never removed.
		mouthItem.offers = new Offer() { purchaseLeftTimes = -1 }; 
		newLi.Add(mouthItem);
		payouts.RemoveAt(mounthIndex);

		int offerLen = (offers != null ? offers.Length : 0);
		for (int j = 0; j < offerLen; j++ )
		{
			for (int k = 0; offers[j].package != null && k < offers[j].package.Length; k++ )
			{
				for (int i = 0; i < payouts.Count; i++)
				{
					if (offers[j].package[k] == payouts[i].gemsId)
					{
						mounth = new Payout(payouts[i], offers[j]);
						newLi.Add(mounth);
						
						break;
					}
				}
			}
		}

		for (int i = 0; i < payouts.Count;i++ )
		{
			if (payouts[i].state == 0)						
			{
				payouts.RemoveAt(i);
				// Stepping back after RemoveAt revisits the element that shifted into index i.
				i--;
			}
		}
		if (newLi != null) payouts.AddRange(newLi);
	}

	private int FindMounthIndex(List<Payout> payouts)
	{
		for (int i = 0; i < payouts.Count; i++)
		{
			if (payouts[i].IsMounthItem())
				return i;
		}
		return 0;
	}
	private void SortPayoutItem(List<Payout> payouts)
	{
		// Offer entries sort before non-offer ones, then by ascending showPriority. For example,
		// an offer with priority 3 precedes a plain payout with priority 1.
		payouts.Sort((Payout lh, Payout rh) =>
		{
			int sortOfferFlagByBuy = 0;
				int hasOffLh = lh.offers != null ? 1 : 0;
				int hasOffRh = rh.offers != null ? 1 : 0;
				sortOfferFlagByBuy = -(hasOffLh.CompareTo(hasOffRh));
			if (sortOfferFlagByBuy == 0)
			{
				sortOfferFlagByBuy = lh.showPriority.CompareTo(rh.showPriority);
			}
			return sortOfferFlagByBuy;
		});
	}
	private int HasOfferPayoutCount(List<Payout> payouts)
	{
		int offerCount = 0;
		foreach (Payout payout in payouts)
		{
			if (payout.offers != null) offerCount++;
		}
		return offerCount;
	}
	#endregion

	private void SetSplitLine(int hasOfferCount)
	{
		// The split line moves down 270 units per offer row; 4 offers make 2 rows, placing it at
		// (0, -540).
		bool showSplit = OfferItemRows > 0;
		go_splitLine.SetActive(showSplit);
		if (showSplit)
		{
			go_splitLine.transform.localPosition = splieLineOffset * OfferItemRows;
		}
	}

	public void Refresh()
	{
		// OnItemClick reads item.light, so a cell must already be selected before Refresh runs.
		OnItemClick(mActiveItem);
		for (int i = 0; i < itemList.Count; i++)
		{
			itemList[i].SetTex();
		}
	}

	private PaymentItem FindPaymentItem(System.Predicate<PaymentItem> predicate)
	{
		if (itemList == null || itemList.Count <= 0)
			return null;
		PaymentItem item = itemList.Find(predicate);
		return item;
	}

	private PaymentItem FindPaymentItem(string itemId)
	{
		System.Predicate<PaymentItem> predicate = (PaymentItem item) => { return item != null && item.payoutData != null && item.payoutData.itunes_productid == itemId; };
		return FindPaymentItem(predicate);
	}
	
	public void BuyGemsSuccessed(string productId)
	{ 
		if (string.IsNullOrEmpty(productId) && !ActiveItem.payoutData.itunes_productid.Equals(productId))
			return;
		PaymentItem payItem = this.ActiveItem;
		// Only offer cells take part in the purchase-count bookkeeping below.
		if (payItem == null || payItem.payoutData == null || payItem.payoutData.offers == null)
			return;
		List<int> items = null;
		List<PaymentItem> offerItems = FindSameOffers(payItem.payoutData.offers.offerId);
		if (offerItems == null)
			return;
		bool removeOnItemCrt = false;
		if (payItem.payoutData.offers.rewards != null)
		{
			OfferRewardItem[] gachaItems =  payItem.payoutData.offers.rewards;
			foreach (OfferRewardItem item in gachaItems)
			{
				// Rewards of ItemType 2 are expanded by count for the gacha summary; ItemId 7 with
				// count 3 adds 7, 7, 7.
				if (item.ItemType == 2)
				{
					if (items == null)
						items = new List<int>();
					for ( int i = 0; i < item.count; i ++)
						items.Add(item.ItemId);
				}
			}
		}
		for (int i = 0; i < offerItems.Count; i ++)
		{
			// Positive counts are decremented, and a cell reaching exactly 0 is removed. The month
			// item's -1 is untouched.
			if (offerItems[i].payoutData.offers.purchaseLeftTimes > 0)
			{
				offerItems[i].payoutData.offers.purchaseLeftTimes--;
			}
			if (offerItems[i].payoutData.offers.purchaseLeftTimes == 0)
			{
				RemoveOfferPaymentItem(offerItems[i]);
				if (!removeOnItemCrt && offerItems[i].Equals(ActiveItem))
				{
					removeOnItemCrt = true;
				}
			}
		}
		// The purchased cell stays selected unless it was removed, in which case the first
		// remaining cell is selected.
		if (!removeOnItemCrt)
			OnItemClick(payItem);
		else 
			SelectFirstItem();

		if (items != null && items.Count >= 1)
		{
			GachaSummaryExtersion.ShowGachaSummary(items.ToArray());
		}
	}

	private void SelectFirstItem()
	{
		foreach (PaymentItem item in itemList)
		{
			if (item != null && item.payoutData != null)
			{
				OnItemClick(item);
				break;
			}
		}
	}

	private List<PaymentItem> FindSameOffers(int offerId)
	{
		List<PaymentItem> findRet = null;
		for(int i = 0; i < itemList.Count; ++ i)
		{
			if( itemList[i] != null && itemList[i].GetOfferId() == offerId)
			{
				if(findRet == null)
					findRet = new List<PaymentItem>();
				findRet.Add(itemList[i]);
			}
		}
		return findRet;
	}

	private void ActiveItemTimeUp(UnityEngine.GameObject go)
	{
		// Removes every cell sharing the active offer id, then selects the first remaining cell
		// after a delay instead of at once.
		List<PaymentItem> offerItems = FindSameOffers(ActiveItem.GetOfferId());
		RemoveOfferList(offerItems);
		FPSDisplay.SetTimeout(50, () => { SelectFirstItem(); });
	}

	private void RemoveOfferPaymentItem(PaymentItem paymentItem)
	{
		if (paymentItem == null)
			return;
		// The cell is hidden and dropped from itemList. Nulling payoutData makes SelectFirstItem
		// skip it, and decrementing offerItemCount shrinks OfferItemRows.
		paymentItem.gameObject.SetActive(false);
		itemList.Remove(paymentItem);

		paymentItem.payoutData = null;
		bool lastRowMove = offerItemCount % payoutRoot.columns == 1;
		offerItemCount--;
	}

	private void PaymentItemChangeLine()
	{
		SetSplitLine(offerItemCount);
	}

	private int OfferItemRows
	{
		get 
		{ 
			if (offerItemCount <= 0)
				return 0;
			// Rounds up to whole rows of PerLineItemCount: 1 to 3 offers give 1 row, and 4 give 2.
			return ((offerItemCount - 1)/ PerLineItemCount) + 1; 
		}
	}

	private void RemoveOfferList(List<PaymentItem> removeList)
	{
		if (removeList == null)
		{
			return;
		}
		for (int i = 0; i < removeList.Count; ++i)
		{
			RemoveOfferPaymentItem(removeList[i]);
		}

		// Repositions once after all removals so the tables, split line and payoutRoot reflect the
		// new offer row count.
		RepositionPaymentItem();
	}

	private void RepositionPaymentItem()
	{
		this.payoutRoot.repositionNow = true;
		this.offerRoot.repositionNow = true;
		this.PaymentItemChangeLine();
		this.ResetPayoutRootPosition();
	}

	private void ResetPayoutRootPosition()
	{
		// Places payoutRoot 270 units lower per offer row, the same step the split line uses, so
		// the plain payouts start below the offers.
		this.payoutRoot.transform.localPosition = new UnityEngine.Vector3(-250f, -270 * OfferItemRows, 0f);
	}
}
