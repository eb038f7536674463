/*
 * Runs the card speed-up ("embed") screen and its stone-fusing panel, which take turns in one
 * view. Awake builds the top bar and the card list, then hooks the card slot and the plus/minus
 * presser events. A card dragged from the list into the slot becomes curCard, and a storage update
 * then shows its embed cost or "Max". The fuse panel keeps the chosen recipe in curFuse and the
 * quantity as the text of labelFuseNum, which the cost, the button state and the fuse request all
 * parse back. Each of the two buttons first switches to its own panel and acts only on a second
 * press.
 */
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;
using PrivetorLab.Core;
using PrideRo;

public class CardEmbedView : MonoBehaviour {

	// -------------------- Editor ---------------------
	[Header("Prefabs")]
	public UICardPage prefabCardPage;
	public TopStatusBar prefabTopBar;

	[Header("Embed Info")]
	public GameObject objCardContent;
	public GameObject objHighlight;
	public BoxCollider colliderDetect;
	public StorageLeader cardStorage;
	public UILabel labelCurSpeed;
	public UILabel labelEmbedSpeed;
	public GameObject[] speedLevel;
	public UIImageButton buttonEmbed;

	[Header("Fuse")]
	public GameObject objFuseContent;
	public GameObject[] objFuseItems;
	public Transform fuseHighlight;
	public UILongPresser buttonPlus;
	public UILongPresser buttonMinus;
	public UILabel labelFuseNum;
	public OTA_UITexture otaFuseCostTex;
	public UILabel fuseCostNum;
	public UIImageButton buttonFuse;
	public FuseItemResultView fuseResultView;

	[Header("Item Storage")]
	public GameObject objItemStorage;
	public CommonReward[] listItemStorage;

	[Header("Embed Cost")]
	public GameObject objEmbedCost;
	public GameObject objEmbedItemsNode;
	public CommonReward[] listEmbedCost;


	// -------------------- Private --------------------

	// UI
	private UICardPage cardPage;
	private TopStatusBar topBar;

	// View data
	private DeckItemVO curCard;
	/// <summary>
	/// Filled from GDSProxy on first use only, then reused for the life of the view.
	/// </summary>
	private List<int> embedItemsId;
	/// <summary>
	/// Fuse recipe currently selected; UpdateFushButtonState and the plus/minus handlers read it,
	/// so it must be set before those run.
	/// </summary>
	private GDS_FuseStone curFuse;


	// -------------------- Callback --------------------

	public void OnMediatroReturn(string name) {
		// Hands the returning name to the card page so it can set its rarity sort from its cache.
		cardPage.SetReareSortAsCache(name);
	}

	// -------------------- Interface --------------------

	public DeckItemVO CurCard { get { return curCard; } }

	// ------------- MonoBehaviour Lifecycle -------------

	void Awake() {
		// Top bar and card page are created from prefabs as children of this view, so they are
		// shown and hidden with it.
		topBar = Instantiate(prefabTopBar) as TopStatusBar;
		topBar.transform.parent = transform;
		topBar.transform.localScale = Vector3.one;
		topBar.transform.localPosition = Vector3.zero;
		topBar.SetClickResponse(EStatusComponentID.ESC_CardNum, OnTopBarCardNumClicked);
		topBar.HideAll();

		cardPage = Instantiate(prefabCardPage) as UICardPage;
		cardPage.transform.parent = transform;
		cardPage.transform.localScale = Vector3.one;
		// The card page sits at z = -10 relative to this view.
		cardPage.transform.localPosition = new Vector3(0, 0, -10);
		cardPage.GetComponent<ScreenAdapter>().enabled = true;
		cardPage.SetHandeler(
			OnCardListItemDragOut,
			OnCardListItemClick,
			OnCardListItemDragStart,
			null,
			null);

		// The slot's drag-out decision comes from WillCardStorageDragOut; the drag-out itself runs
		// OnCardStorageDragOut.
		cardStorage.StorageUpdateHandler += OnCardStorageUpdate;
		cardStorage.DragOutHandler += OnCardStorageDragOut;
		cardStorage.DragOutDetectHandler = WillCardStorageDragOut;

		buttonPlus.updateHandler += OnPlusPress;
		buttonMinus.updateHandler += OnMinusPress;
	}


	// ------------------- Content -------------------

	public void ClearContent() {
		// Returns the view to the card panel with no recipe, no card and an empty slot.
		curFuse = null;
		objFuseContent.SetActive(false);
		objCardContent.SetActive(true);

		fuseResultView.gameObject.SetActive(false);

		curCard = null;
		cardStorage.ClearSlots();
	}

	public void SetContent() {
		topBar.SetStatusValue(EStatusComponentID.ESC_Gold, null);
		topBar.SetStatusValue(EStatusComponentID.ESC_CardNum, null);

		// 小游戏页面, 只显示拥有加速功能的卡片
		DeckProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
		List<DeckItemVO> cardList = deckProxy.getCardAll();
		List<UICardPageItemVO> renderList = new List<UICardPageItemVO>();
		GDS_SpeedUp config = null;
		// Only cards that have a speed-up config are listed; a card with none gets no entry.
		for (int i = 0; i < cardList.Count; i++) {
			config = GDSProxy.Instance.GetSpeedUpConfig(cardList[i]);
			if (config == null) {
				continue;
			}
			renderList.Add(new UICardPageItemVO(cardList[i]));
		}
		cardPage.alwaysSortByCustom = true;
		cardPage.SetPageContents(renderList, 0, UICardPage.ResetRareType.Reset);

		int idx = 0;
		Dictionary<string, GDS_FuseStone> mainlyDic = GDSProxy.Instance.gdsVO.fuseStone ?? new Dictionary<string, GDS_FuseStone>();
		// Binds each fuse recipe to a button and clicks the first one, so curFuse is set before
		// any fuse handler runs. Dictionary order decides which recipe is first.
		foreach (KeyValuePair<string, GDS_FuseStone> pair in mainlyDic) {
			UIEventListener listener = UIEventListener.Get(objFuseItems[idx]);
			listener.onClick  = OnFuseItemClicked;
			listener.parameter = pair.Value;
			if (idx == 0) {
				listener.onClick(objFuseItems[idx]);
			}

			// icon
			OTA_UITexture ota = objFuseItems[idx].transform.FindChild("icon").GetComponent<OTA_UITexture>();
			if (ota != null) {
				UISprite defaultSprite = null;
				Image_Helper.SetItemTexture(pair.Value.target_stone, AssetPoolId.GVG_OTHERS, ref ota, ref defaultSprite);
			}

			// The index stops at the last button, so when there are more recipes than buttons,
			// every extra recipe rebinds that last button in turn.
			idx = Mathf.Min(idx + 1, objFuseItems.Length - 1);
		}

		buttonFuse.isEnabled = true;
	}

	public void OnEmbedFinish(DeckItemVO vo) {
		// 刷新数据
		topBar.SetStatusValue(EStatusComponentID.ESC_Gold, null);
		topBar.SetStatusValue(EStatusComponentID.ESC_CardNum, null);

		// 界面刷新
		curCard = vo;
		cardStorage.ClearSlots();
		cardStorage.AddCard(curCard);
	}

	private void SetEmbedBlankContent() {
		SetItemStorageContent();

		for (int i = 0; i < speedLevel.Length; i++) {
			speedLevel[i].SetActive(false);
		}
		labelCurSpeed.text = "-";
		labelEmbedSpeed.text = "-";
		buttonEmbed.isEnabled = false;
	}

	private void SetEmbedMaxContent() {
		for (int i = 0; i < speedLevel.Length; i++) {
			speedLevel[i].SetActive(i < curCard.speedlv);
		}
		// GetSpeedDesc(0) is the speed at the current level; SetEmbedContent also shows
		// GetSpeedDesc(1) for the next level.
		labelCurSpeed.text = curCard.GetSpeedDesc(0);
		labelEmbedSpeed.text = "Max";
		buttonEmbed.isEnabled = false;

		objEmbedItemsNode.SetActive(false);
	}

	private void SetEmbedContent(GDS_SpeedUp config) {
		labelCurSpeed.text = curCard.GetSpeedDesc(0);
		labelEmbedSpeed.text = curCard.GetSpeedDesc(1);
		objEmbedItemsNode.SetActive(true);
		for (int i = 0; i < speedLevel.Length; i++) {
			speedLevel[i].SetActive(i < curCard.speedlv);
		}

		// Slot 0 shows the stone cost and slot 1 the gold cost; each slot is filled only if it
		// exists and is assigned.
		if (listEmbedCost.Length > 0 && listEmbedCost[0] != null) {
			listEmbedCost[0].otaItemPoolId = AssetPoolId.GVG_OTHERS;
			listEmbedCost[0].SetContentCustomly(
				1,
				config.stone_id,
				config.stone_cost,
				true, true, false, false, false);
		}

		if (listEmbedCost.Length > 1 && listEmbedCost[1] != null) {
			listEmbedCost[1].otaItemPoolId = AssetPoolId.GVG_OTHERS;
			listEmbedCost[1].SetContentCustomly(
				3,
				4,
				config.gold_cost,
				true, true, false, false, false);
		}

		ItemProxy pItem = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		// Embedding is allowed only when the player has both enough stones and enough gold, for
		// example 5 stones against a cost of 3 and 800 gold against 1000 still leaves the button
		// disabled.
		buttonEmbed.isEnabled =
			pItem.GetItemCount(config.stone_id) >= config.stone_cost &&
			PlayerInfoProxy.Instance().data.gold >= config.gold_cost;
	}

	private void SetItemStorageContent() {
		ItemProxy pItem = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		if (embedItemsId == null) {
			embedItemsId = GDSProxy.Instance.GetSpeedUpItemsId();
		}

		// The loop stops at whichever is shorter, the slot array or the item id list.
		for (int i = 0; i < listItemStorage.Length && i < embedItemsId.Count; i++) {
			int count = pItem.GetItemCount(embedItemsId[i]);
			listItemStorage[i].otaItemPoolId = AssetPoolId.GVG_OTHERS;
			listItemStorage[i].SetContentCustomly(
				1,
				embedItemsId[i],
				count,
				true, true, false, false, false);
			if (count <= 0) {
				// When the count is zero or less, the label is overwritten with "x0".
				listItemStorage[i].number.text = "x0";
			}
		}
	}

	public void OnFushFinish() {
		SetItemStorageContent();
		UpdateFushButtonState();

		// The fused count is parsed back from the label, so the label must still show the quantity
		// that was requested.
		fuseResultView.SetContent(curFuse, int.Parse(labelFuseNum.text));
		fuseResultView.gameObject.SetActive(true);
	}

	private void SetFuseContent(GameObject go, GDS_FuseStone config) {
		// Clicking the recipe that is already selected changes nothing, so the quantity chosen for
		// it is kept.
		if (curFuse == config) {
			return;
		}
		curFuse = config;

		// A new recipe always resets the quantity to 1, so the cost shown is one source_cost.
		labelFuseNum.text = "1";

		UISprite defaultSprite = null;
		Image_Helper.SetItemTexture(
			config.source_stone,
			AssetPoolId.GVG_OTHERS,
			ref otaFuseCostTex,
			ref defaultSprite);
		fuseCostNum.text = "x" + config.source_cost * int.Parse(labelFuseNum.text);

		// The highlight moves to the clicked button's local position.
		fuseHighlight.localPosition = go.transform.localPosition;

		UpdateFushButtonState();
	}

	private void UpdateFushButtonState() {
		ItemProxy pItem = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		// Enabled when the player has enough source stones for the quantity: with source_cost 3
		// and quantity 4, at least 12 are needed.
		buttonFuse.isEnabled = pItem.GetItemCount(curFuse.source_stone) >= curFuse.source_cost * int.Parse(labelFuseNum.text);
	}


	// ----------------- CardPage -------------------

	private PageEventHandlerResult OnCardListItemClick(UICardPageItem item) {
		return new PageEventHandlerResult(PageEventHandlerResultId.SHOWINFO, null);
	}

	private PageEventHandlerResult OnCardListItemDragStart(UICardPageItem item) {
		objHighlight.SetActive(true);
		return default(PageEventHandlerResult);
	}

	private PageEventHandlerResult OnCardListItemDragOut(UICardPageItem item) {
		PageEventHandlerResult result = new PageEventHandlerResult();
		objHighlight.SetActive(false);
		// Drops onto the slot are ignored while the fuse panel is shown.
		if (!objCardContent.activeSelf) {
			return result;
		}

		// 调整回到相册中的饼放生横向拖动
		if (item.IsFastDraggingMomentum()) {
			// A fast drag is taken as a drop only when its horizontal momentum is below -1000; any
			// other fast drag is ignored.
			if (item.GetDraggingMomentum().x >= -1000) {
				return result;
			}
		}

		if (!item.IsIntersects(colliderDetect.bounds)) {
			return result;
		}

		// 触发强化
		if (curCard == null) {
			result.errorId = PageEventHandlerResultId.DELETE_CALM;
		} else {
			cardStorage.ClearSlots();
			result.errorId = PageEventHandlerResultId.REPLACE;
			result.arguments = new SimpleEventArgs(curCard);
		}
		curCard = item.GetInnerData();
		cardStorage.AddCard(curCard);

		return result;
	}

	// ---------------- Storage ------------------

	private void OnCardStorageUpdate(object sender, SimpleEventArgs args) {
		// 内容初始化
		objEmbedCost.SetActive(curCard != null);
		objItemStorage.SetActive(curCard == null);

		if (curCard == null) {
			SetEmbedBlankContent();
			return;
		}

		// 加速参数
		GDS_SpeedUp config = GDSProxy.Instance.GetSpeedUpConfig(curCard);

		// A slotted card with no speed-up config is shown as already at maximum.
		if (config != null) {
			SetEmbedContent(config);
		} else {
			SetEmbedMaxContent();
		}
	}

	private void OnCardStorageDragOut(object sender, SimpleEventArgs args) {
		if (curCard != null) {
			// The card leaving the slot goes back into the list on the page being shown, and the
			// slot is marked empty.
			cardPage.AddItem(new UICardPageItemVO(curCard), cardPage.GetCurPage());
		}
		curCard = null;
	}

	private bool WillCardStorageDragOut(UIClicker clicker) {
		// 拖到高速区域
		if (clicker.IsFastDraggingMomentum()) {
			return clicker.GetDraggingMomentum().x > 1000;
		}

		// 拖出槽位
		return !clicker.IsIntersects(colliderDetect.bounds);
	}


	// ----------------- UI ---------------

	void OnButtonEmbedClicked() {
		// When the fuse panel is shown, the first press only switches back to the card panel and
		// puts curCard back in the slot; when the card panel is shown, it sends the embed request
		// for curCard.
		if (!objCardContent.activeSelf) {
			// 展开卡片页

			objFuseContent.SetActive(false);
			objCardContent.SetActive(true);
			buttonFuse.isEnabled = true;
			cardStorage.ClearSlots();
			if (curCard != null) {
				cardStorage.AddCard(curCard);
			}
		} else {
			// 执行强化
			EvolveProxy pEvo = ApplicationFacade.Instance.RetrieveProxy("EvolveProxy") as EvolveProxy;
			pEvo.EmbedCard(curCard.gid);
		}
	}

	void OnButtonFuseClicked() {
		// When the card panel is shown, the first press opens the fuse panel and shows the stone
		// stock; when the fuse panel is shown, it requests the current quantity of the selected
		// target stone.
		if (!objFuseContent.activeSelf) {
			// 展开宝石页
			objCardContent.SetActive(false);
			objFuseContent.SetActive(true);
			objEmbedCost.SetActive(false);
			objItemStorage.SetActive(true);
			buttonEmbed.isEnabled = true;
			SetItemStorageContent();
			UpdateFushButtonState();
		} else {
			// 合成宝石
			ItemProxy pItem = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			pItem.fuseItem(curFuse.target_stone, int.Parse(labelFuseNum.text));
		}
	}

	void OnFuseItemClicked(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		// Only buttons whose parameter is a GDS_FuseStone are acted on.
		if (listener.parameter is GDS_FuseStone) {
			SetFuseContent(go, listener.parameter as GDS_FuseStone);
		}
	}

	void OnPlusPress(object sender, SimpleEventArgs args) {
		ItemProxy pItem = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		// 1.1 ^ 0 = 1, 1.1 ^ 4 = 1.46, 不想设置太高的
		int maxMergeNum = Mathf.Clamp(pItem.GetItemCount(curFuse.source_stone) / curFuse.source_cost, 1, 99);
		// The step is 1.1 raised to args.data and cut down to a whole number, so it is 1 for
		// values 0 to 7 and 2 from 8 on.
		int result = int.Parse(labelFuseNum.text) + (int)Mathf.Pow(1.1f, (int)args.data);
		labelFuseNum.text = Mathf.Clamp(result, 1, maxMergeNum).ToString();
		fuseCostNum.text = "x" + curFuse.source_cost * int.Parse(labelFuseNum.text);
		UpdateFushButtonState();
	}

	void OnMinusPress(object sender, SimpleEventArgs args) {
		int result = int.Parse(labelFuseNum.text) - (int)Mathf.Pow(1.1f, (int)args.data);
		// Minus is bounded only by 1 and 99, not by stock, so the button state is checked again
		// afterwards.
		labelFuseNum.text = Mathf.Clamp(result, 1, 99).ToString();
		fuseCostNum.text = "x" + curFuse.source_cost * int.Parse(labelFuseNum.text);
		UpdateFushButtonState();
	}

	void OnTopBarCardNumClicked(EStatusComponentID id)
	{
		StringBuilder str = new StringBuilder(DataStr.getString("chrome.card.confirmation"));
		// The VIP line is added only when feature 105 is on and both proxies exist.
		if (ApplicationVO.IsFeatureOn(105)
			&& PlayerInfoProxy.Instance() != null
			&& GDSProxy.Instance != null )
		{
			str.Append("\n");
			str.Append(GDSProxy.Instance.GetVIPMoreDeckString(PlayerInfoProxy.GetPlayerInfo().VIPLV));
		}
		ConfirmationVO popupData = new ConfirmationVO(str.ToString(), string.Empty, string.Empty, 1, null, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation", popupData);
	}
}
