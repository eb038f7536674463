/*
 * Popup for choosing one card from pages of 8. InitView must run first to create the scale tween
 * and the paged grid. SetContent then loads the card array, sets the page count and clears the
 * selection. UIDraggablePages calls back CreateNewPage, SetPageContent and SwitchPage, which fill
 * PrayerCardCollector pages from cardsVo. Clicking a card moves the choose box over it and enables
 * the pray button. The pray button asks OnPrayerClick and closes the view unless that returns
 * false.
 */
using UnityEngine;
using System;


public class PrayerCardsView : MonoBehaviour,IShowView {
	#region UIWidgets && Prefab
	[SerializeField]
	[Header("Component")]
	private UIImageButton imgBtn_pary;
	[SerializeField]
	private UILabel lab_prayer;
	[SerializeField]
	private UILabel lab_button;
	[SerializeField]
	private UIImageButton imgBtn_close;
	[SerializeField]
	private GameObject go_chooseBox;
	[SerializeField]
	[Header("Prefabs")]
	private GameObject cardPrefab;
	#endregion

	#region Members 
	private UIDraggablePages draggablePages;
	/// <summary>
	/// 数据保存对象
	/// </summary>
	private PrayCardsVo prayCrads;

	private TweenScale viewTween;
	/// <summary>
	/// Duration of the scale tween, which is also the delay before Clear runs after hiding.
	/// </summary>
	private readonly float tweenDuration = 0.1f;

	/// <summary>
	/// 每页经验卡收集对象集
	/// </summary>
	private PrayerCardCollector[] cardCollectors;
	
	/// <summary>
	/// Receives the chosen card, or null; returning false keeps the view open.
	/// </summary>
	public event Func<PrayCardItemVo,bool> OnPrayerClick;

	/// <summary>
	/// Cards per page, used for the page count, the size of each collector and the slice of cardsVo
	/// each page shows.
	/// </summary>
	private readonly int perPageCreateCount = 8;

	private PrayCardItemVo[] cardsVo;

	private PrayCardItemVo curChooseCard;
	#endregion

	#region Getter && Setter

	public Action<bool> OnShow{get;set;}
	#endregion



	#region  Public Methods
	/// <summary>
	/// Inits the view.
	/// </summary>
	public void InitView() {
		InitTweener();
		InitDraggablePage();
	}
	
	/// <summary>
	/// Shows the view.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public void ShowView(bool show = true) {
		gameObject.SetActive(show);
		if (!show) {
			viewTween.ResetToBegin();
			// Clear runs once the tween duration has passed; it drops prayCrads and deactivates
			// the object.
			Invoke("Clear",viewTween.duration);
		}
		viewTween.Play(!show);
		if (OnShow != null) {OnShow(show);}
	}

	public void SetContent(PrayCardsVo prayCradsVo,bool hasPrayer = false) {
		cardsVo = prayCradsVo != null ? prayCradsVo.prayCards : null;
		// Page count is the card count divided by 8 and rounded up: 17 cards give 3 pages, null
		// gives 1 page, and an empty array gives 0 pages.
		int maxPage = (int)Mathf.CeilToInt((float)((cardsVo != null) ? cardsVo.Length : 1) / (float)perPageCreateCount);
		draggablePages.SetMaxPageNum(maxPage);
		draggablePages.SetCurrentPage(0);

		// When hasPrayer is true, the prayed label replaces the pray button.
		UpdataPrayerStatus(hasPrayer);
		// Called with no target, so the selection is cleared and the pray button is disabled until
		// a card is clicked.
		SetChooseBox();
	}

	public void SetItemCostId(bool isCandle) {
		// cardCollectors is created in InitDraggablePage, so InitView must run before this method.
		for (int i = 0; i < cardCollectors.Length; i++) {
			if (cardCollectors[i] != null) {
				cardCollectors[i].SetItemCostId(isCandle);
			}
		}
	}

	public void SetButtonLable(string str) {
		lab_button.text = str;
	}

	#endregion
	#region Private Methods
	
	private void Awake() {
		UIEventListener.Get(imgBtn_close.gameObject).onClick += OnCloseClick;
		UIEventListener.Get(imgBtn_pary.gameObject).onClick += (go)=>{
			// With no handler the view simply closes; a handler returning false cancels the close.
			if (OnPrayerClick != null && !OnPrayerClick(curChooseCard)) { return; }
			OnCloseClick(go);
		};
		draggablePages = transform.FindChild("03_Content/00_cardPanel/root").GetComponent<UIDraggablePages>();
	}
	private void InitDraggablePage() {
		if (draggablePages == null) { 
			return;
		}
		UIPanel parent = draggablePages.ClipPanelOfParent;
		// The grid has 5 columns and 3 page objects that are reused while paging; the page height
		// is the clip height plus 50.
		int horNum = 5;
		int perPageCreateVericalNum = 3;
		
		cardCollectors = new PrayerCardCollector[perPageCreateVericalNum];
		
		draggablePages.InitPage(horNum,new Vector2(parent.clipRange.z,((parent.clipRange.w) + 50)),perPageCreateVericalNum,
		                        CreateNewPage,SetPageContent,SwitchPage,perPageCreateCount,true
		                        );
		// Decrements the shared CardPrayerView.s_initViewCount once the page grid is set up, as
		// PrayerInviteView does after creating its items.
		CardPrayerView.s_initViewCount--;
	}

	private bool CreateNewPage(int curPage, ref GameObject curGO) {
		curGO = new GameObject(typeof(PrayerCardCollector).Name);
		PrayerCardCollector cardCollector = curGO.AddComponent<PrayerCardCollector>();
		// A card click in any page is routed to SetChooseBox with the clicked card object.
		cardCollector.CardItemClick = SetChooseBox;
		cardCollector.Init(cardPrefab,perPageCreateCount);
		
		// Each new collector is stored in the first empty slot, so only the first three created
		// are reached by SetItemCostId.
		if(cardCollectors != null) {
			for (int i = 0; i < cardCollectors.Length; i++) {
				if (cardCollectors[i] == null) {
					cardCollectors[i] = cardCollector;
					break;
				}
			}
		}

		return true;
	}
	
	private void SetPageContent(int pageIdx, ref GameObject curGO, bool isCrtPage) {
		PrayerCardCollector cardCollector = curGO.GetComponent<PrayerCardCollector>();
		if (cardCollector != null) {
			SetCollectContent(pageIdx, cardCollector);
		}
	}
	
	private void SwitchPage(int pageIdx, GameObject curGO) {
		PrayerCardCollector cardCollector = curGO.GetComponent<PrayerCardCollector>();
		if (cardCollector != null) {
			SetCollectContent(pageIdx, cardCollector);
		}
	}
	
	private void SetCollectContent(int pageIdx, PrayerCardCollector collector) {
		
		// Page 2 starts at card index 16; slots past the end of cardsVo receive null.
		int statIdx = pageIdx * perPageCreateCount;
		int maxCount = cardsVo != null ? cardsVo.Length : 0;
		
		PrayCardItemVo crtContent;
		for (int i = 0; i < perPageCreateCount; i++) {
			crtContent = statIdx < maxCount && cardsVo != null ? cardsVo[statIdx] : null;
			collector.SetContent(i, crtContent);
			statIdx++;
		}
		
	}
	
	private void InitTweener() {
		viewTween = UITweener.Begin<TweenScale>(gameObject,tweenDuration);
		viewTween.to = new Vector3(1,0f,1);
		viewTween.enabled = false;
		// onFinished receives the play direction; false means the collapsing tween finished, so
		// the object is hidden.
		viewTween.onFinished = (bShow)=>{
			if (!(bool)bShow) {
				gameObject.SetActive(false);
			}
		};
	}

	private void UpdataPrayerStatus(bool hasPrayer) {
		lab_prayer.gameObject.SetActive(hasPrayer);
		imgBtn_pary.gameObject.SetActive(!hasPrayer);
	}

	private void SetChooseBox(GameObject target = null) {
		bool showBox = target != null;
		go_chooseBox.SetActive(showBox);
		if (showBox) {
			go_chooseBox.transform.position = target.transform.position;
			// The target must carry a PrayerCard component; its prayCardVo becomes the card passed
			// to OnPrayerClick.
			curChooseCard = target.GetComponent<PrayerCard>().prayCardVo;
		} else {
			curChooseCard = null;
		}
		UpdataPrayerBtnEnable(showBox);
	}

	private void OnCloseClick(GameObject sender) {
		ShowView(false);
	}

	private void Clear() {
		prayCrads = null;
		gameObject.SetActive(false);
	}

	private void UpdataPrayerBtnEnable(bool enable) {
		imgBtn_pary.isEnabled = enable;
	}
	#endregion
}
