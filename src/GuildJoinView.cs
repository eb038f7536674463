/*
 * Lists guild search results page by page in a grid, with an optional "see more" row at the end.
 * SetContent clears the list when a first page (nextPage 1) arrives and appends otherwise. A page
 * shorter than LOOKUP_COUNT means there are no further results. Search, close, join and next-page
 * requests are passed as action strings to actionHandler. Row clicks come back through
 * ClickHappened, which shows the guild's details and updates the highlight on every row. Clicking
 * the background or the screen mask hides the join bar and clears the highlight.
 */
using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;

public class GuildJoinView : MonoBehaviour {

	public const string AC_SEARCH_BTN_CLICKED = "action_search_btn_clicked";
	public const string AC_REFRESH_PAGE = "action_refresh_page";
	public const string AC_JOIIN_BTN_CLICKED = "action_join_btn_clicked";
	public const string AC_CLOSE_BTN_CLICKED = "action_close_btn_clicked";


	public IActionHandler actionHandler;

	public UIImageButton searchButton;
	public UIImageButton joinButton;
	public UILabel joinGuildName;
	public GameObject joinBottomGameObject;
	public UIInput searchInput;
	
	public GameObject closeButton;
	public UITexture bgMask;

	public UIDraggablePanel dragPanel;
	public UIGrid grid;
	public GameObject BGGo;

	public GuildJoinScrollViewItem scrollViewItemPrefab;
	public GuildSeemoreItem seemoreItemPrefab;
	private GuildSeemoreItem seemoreItem;

	public GuildLookupVO vo;
	public string inputPrefix;
	public string lastPrefix;
	public string nextPageToServer;


	public GuildItem chooseClickedItem;

	private GuildJoinScrollViewItem choosedScrllViewItem;

	/// <summary>
	/// Set when a lookup returns no guilds. While it is true, clicks on the "see more" row are
	/// ignored.
	/// </summary>
	private bool bIsToEnd = false;

	

	public GuildDetailInfo detail;



	private List<GuildJoinScrollViewItem> joinList = new List<GuildJoinScrollViewItem>();
	/// <summary>
	/// Page size shared with GuildGateMediator's first lookup. A page of exactly 16 guilds still
	/// shows a "see more" row.
	/// </summary>
	public static int LOOKUP_COUNT = 16;
	// Use this for initialization
	void Awake () {

	}
	
	void Start () {
		UIEventListener.Get(searchButton.gameObject).onClick = new UIEventListener.VoidDelegate(OnSearchClicked);
		UIEventListener.Get(closeButton).onClick = new UIEventListener.VoidDelegate(OnCloseClicked);
		UIEventListener.Get(BGGo).onClick = new UIEventListener.VoidDelegate(OnBGClicked);
		UIEventListener.Get(GameObject.Find("ScreenMask")).onClick = new UIEventListener.VoidDelegate(OnBGClicked);

		searchInput.defaultText = DataStr.getString("guild.join.searchTip");
	}

	void OnDisable(){
		// The search text is cleared whenever the view is disabled.
		ResetSerachInput();
	}
	
	void Update () {
	
	}

	public void ClearJoinList(){
		foreach(GuildJoinScrollViewItem item in joinList){
			Destroy(item.gameObject);
		}
		joinList.Clear();
		ClearSeemoreItem();
		dragPanel.ResetPosition();
		grid.repositionNow = true;
	}

	public void SetContent(GuildLookupVO voValue){
		// An empty or null result marks the end of the list. A new search that returns nothing
		// (prefix given, nextPage 1) clears the old rows. An empty later page keeps them.
		if(voValue == null || voValue.guilds.Length == 0){
			bIsToEnd = true;
			if(seemoreItem != null) seemoreItem.SetContent(false);
			//if item null, and request fail, clear list. 
			if(voValue!=null && voValue.prefix.Length>0 && voValue.nextPage==1 ){
				ClearJoinList();
			}else{
				grid.repositionNow = true;
			}
			return;
		}
		bIsToEnd = false;
		//every new query, should clear the original list, especially for click join button.
		if(voValue.nextPage==1){
			ClearJoinList();
		}
		vo = voValue;
		foreach(GuildItem item in voValue.guilds){
			GuildJoinScrollViewItem newItem = Instantiate(scrollViewItemPrefab) as GuildJoinScrollViewItem;
			newItem.gameObject.transform.parent = grid.gameObject.transform;
			newItem.gameObject.transform.localPosition = new Vector3(0, 0, -2);
			newItem.gameObject.transform.localScale = new Vector3(1, 1, 1);
			newItem.joinScrollViewManager = this.gameObject;
			newItem.SetContent(item);
			joinList.Add(newItem);
		}
		// With, for example, 10 guilds the "see more" row is removed. With 16 it is rebuilt. At
		// this point bIsToEnd is false, so it is always rebuilt in the "more" state.
		if(voValue.guilds.Length<LOOKUP_COUNT){
			ClearSeemoreItem();
		}else{
			InstantiateSeemoreItem(!bIsToEnd);
		}
		grid.repositionNow = true;
	}

	public void InstantiateSeemoreItem(bool more){
		// Only one "see more" row exists at a time: any previous one is destroyed before a new one
		// is created.
		if(seemoreItem!=null && seemoreItem.gameObject!=null){
			ClearSeemoreItem();
		}
		seemoreItem = Instantiate(seemoreItemPrefab) as GuildSeemoreItem;
		seemoreItem.gameObject.transform.parent = grid.gameObject.transform;
		seemoreItem.gameObject.transform.localPosition = new Vector3(0, 0, -2);
		seemoreItem.gameObject.transform.localScale = new Vector3(1, 1, 1);
		seemoreItem.SetContent(more);
		UIEventListener.Get(seemoreItem.gameObject).onClick = new UIEventListener.VoidDelegate(OnClickSeemore);
	}

	public void ClearSeemoreItem(){
		if(seemoreItem!=null && seemoreItem.gameObject!=null){
			Destroy(seemoreItem.gameObject);
		}
	}

	public void OnSubmit(string input){
		inputPrefix = input;

		Debug.LogError("OnSubmit");
	}

	void OnJoinClicked()
	{
		actionHandler.handleAction(AC_JOIIN_BTN_CLICKED, null, this);
	}

	void OnSearchClicked(GameObject go)
	{
		inputPrefix = searchInput.text;
		lastPrefix = inputPrefix;
		// The trimmed text is only used for validation and for lastPrefix; the search action
		// carries the untrimmed input.
		lastPrefix = lastPrefix.Trim();

		if(!PrideRo.Utils.IsValidGuildString(lastPrefix)){
			ConfirmationVO confirmVo = new ConfirmationVO (DataStr.getString("guild.create.nameTip"), string.Empty, 1, null, true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", confirmVo);
			return;
		}

		actionHandler.handleAction(AC_SEARCH_BTN_CLICKED, inputPrefix, this);
	}

	void OnCloseClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
	}

	private void ResetSerachInput(){
		inputPrefix = string.Empty;
		lastPrefix = string.Empty;
		searchInput.text = inputPrefix;
	}


	public void ClickHappened(GuildItem voValue){
		// lastPrefix survives the input reset, so the last search term is still known after the
		// box is cleared.
		string searchedPrefix = lastPrefix;
		ResetSerachInput();
		lastPrefix = searchedPrefix;
		chooseClickedItem = voValue;
		detail.SetContent(voValue);
		joinGuildName.text = voValue.name;
		foreach(GuildJoinScrollViewItem item in joinList){
			if(item!=null && item.gameObject!=null){
				item.gameObject.SendMessage("ClickHappened", voValue);
			}
			// The selected row is found by rank, the same key the rows use to decide whether to
			// keep their highlight.
			if(item.vo.rank == voValue.rank){
				choosedScrllViewItem = item;
			}
		}
	}

	public void OnClickSeemore(GameObject go)
	{
		if(bIsToEnd)return;
		inputPrefix = searchInput.label.text;
		// Requests the page number stored in the most recent non-empty lookup result.
		actionHandler.handleAction(AC_REFRESH_PAGE, vo.nextPage, this);
	}

	public void OnBGClicked(GameObject go){
		joinBottomGameObject.SetActive(false);
		if(choosedScrllViewItem != null)choosedScrllViewItem.UnClick();
	}
}
