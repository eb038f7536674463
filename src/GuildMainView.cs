/*
 * Shows the guild window and switches among its tab pages: the main page, members, leaderboard,
 * options and gift. Checkbox handlers call OnTabPressed with a fixed index (0 main, 1 guild war, 2
 * members, 3 leaderboard, 4 options, 5 gift) and report a matching AC_ string to actionHandler.
 * The Active* methods are later called with fetched data to show and fill a page. mGetVO holds the
 * guild data last given to SetContent or ActiveMainPage, and OnTabPressed and UpdateContent read
 * it.
 */
using UnityEngine;
using PrivetorLab.Core;

public class GuildMainView : MonoBehaviour
{
	public const string AC_MAIN_PAGE_CLICKED = "action_main_page_clicked";
	public const string AC_MEMBERS_PAGE_CLICKED = "action_members_page_clicked";
	public const string AC_LEADERBOARD_PAGE_CLICKED = "action_leaderboard_page_clicked";
	public const string AC_OPTIONS_PAGE_CLICKED = "action_options_page_clicked";
	public const string AC_CLOSE_BTN_CLICKED = "action_close_btn_clicked";
	public const string AC_GIFT_PAGE_CLICKED = "action_gift_page_clicked";
    public const string AC_MAIN_PAGE_EDIT_CREST_CLICKED = "action_main_page_edit_crest_clicked";
	public const string AC_GUILD_WAR_CLICKED = "action_guild_war_clicked";

	/// <summary>
	/// Receives each AC_ string with null data and this view as the sender, so it must be assigned
	/// before any tab or close handler fires.
	/// </summary>
	public IActionHandler actionHandler;
	public UICheckbox mainBtn;

	public BaseMainPageView mainPageView;
	public GuildMembersPageView membersPageView;
	public GuildOptionsPageView optionsPageView;
	public GuildLeaderboardPageView leaderboardPageView;
	public GuildGiftPageView giftPageView;

	public GuildMainInfo guildMainInfo;
	public OTA_UITexture classIcon;

	/// <summary>
	/// OnTabPressed refills guildMainInfo from this on every tab change, and UpdateContent reads
	/// myClass from it.
	/// </summary>
	public GuildVO mGetVO;

	/// <summary>
	/// Fills the header and the main page. When activeMainPage is true it also switches to tab 0
	/// and checks mainBtn, so the checkbox matches the page shown.
	/// </summary>
	public void SetContent( GuildVO vo, bool activeMainPage )
	{
		mGetVO = vo;
		guildMainInfo.SetContent(vo);
		mainPageView.SetContent(vo);
		if (activeMainPage) {
			OnTabPressed(0);
            mainBtn.isChecked = true;
		}
	}

	public void UpdateContent () {
		// The icon's parent object is toggled, so the whole icon container hides when there is no
		// data or myClass is 0 or negative.
		if (mGetVO == null || mGetVO.myClass <= 0) {
			classIcon.gameObject.transform.parent.gameObject.SetActive(false);
		} else {
			classIcon.gameObject.transform.parent.gameObject.SetActive(true);
            classIcon.texture.material = null;
			classIcon.SetMiscRes(ClassesMediator.GetSmallClassSpriteName(mGetVO.myClass), true, AssetPoolId.GVG_OTHERS, true, null);
		}
	}
	
    public void OnMainPageClicked( bool bChecked )
	{
		// Skips the action when the main page is already showing, so a repeated checked event does
		// not send AC_MAIN_PAGE_CLICKED again.
		if (bChecked && !mainPageView.gameObject.activeSelf) {
			OnTabPressed( 0 );
			actionHandler.handleAction( AC_MAIN_PAGE_CLICKED, null, this );
		} 
	}

	public void OnGiftPageClicked( bool bChecked ) {
		if (bChecked) {
			OnTabPressed (5);
			actionHandler.handleAction (AC_GIFT_PAGE_CLICKED, null, this);
		} 
	}
    
	private void OnMembersPageClicked( bool bChecked )
	{
		if (bChecked) {
			actionHandler.handleAction(AC_MEMBERS_PAGE_CLICKED, null, this);
			OnTabPressed(2);
		} 
	}

	private void OnGuildWarPageClicked( bool bChecked )
	{
		if (bChecked) {
			actionHandler.handleAction(AC_GUILD_WAR_CLICKED, null, this);
			OnTabPressed(1);
		}
	}

	private void OnTestPaymentPageClicked( bool bChecked ){
		GuildProxy gp = ApplicationFacade.Instance.RetrieveProxy( "GuildProxy" ) as GuildProxy;
		gp.GuildGiftTest();
	}
    
	/// <summary>
	/// A checked event opens tab 3. An unchecked event only resets the scroll position of both
	/// leaderboard lists.
	/// </summary>
	private void OnLeaderboardPageClicked( bool bChecked )
	{		
		if (bChecked) {
			actionHandler.handleAction(AC_LEADERBOARD_PAGE_CLICKED, null, this);
			OnTabPressed(3);
		}else {
			leaderboardPageView.warPage.ResetDraggablePanelPosition();
			leaderboardPageView.mightPage.ResetDraggablePanelPosition();
		}
	}
    
	private void OnOptionsPageClicked( bool bChecked )
	{
		if (bChecked) {
			actionHandler.handleAction( AC_OPTIONS_PAGE_CLICKED , null , this);
			OnTabPressed( 4 );
		} 
	}
    
	/// <summary>
	/// Resets both leaderboard scroll lists before reporting the close, so the window reopens with
	/// the lists scrolled back to their start.
	/// </summary>
	private void OnCloseClicked(GameObject go)
	{
		leaderboardPageView.warPage.ResetDraggablePanelPosition();
		leaderboardPageView.mightPage.ResetDraggablePanelPosition();
        actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
	}
    
	public void ActiveMainPage( GuildVO vo )
	{
		mGetVO = vo;
		mainPageView.gameObject.SetActive(true);
		mainPageView.SetContent(vo);
		guildMainInfo.SetContent(vo);
	}
    
	/// <summary>
	/// OnBGClicked returns early while the page is inactive in the hierarchy, so it has to run
	/// after SetActive(true) to hide the bottom bar and clear the old highlight before the list is
	/// rebuilt.
	/// </summary>
	public void AcitveMembersPage( GuildMembersVO vo)
	{
		membersPageView.gameObject.SetActive(true);
		membersPageView.OnBGClicked(null);
		membersPageView.SetContent( vo );
	}
    
	public void ActiveLeaderboardPage( GuildLookupVO vo )
	{
		leaderboardPageView.gameObject.SetActive(true);
		leaderboardPageView.mightPage.SetContent( vo );
	}

	public void ActiveLeaderboardWarPage( GuildLookupVO vo )
	{
		leaderboardPageView.gameObject.SetActive(true);
		leaderboardPageView.warPage.SetContent( vo );
	}

	public void ActiveLeaderboardWarRewardPage( GuildWarRewardVO vo )
	{
	}

    public void ActiveOptionsPage( GuildOptionVO vo )
	{
		optionsPageView.gameObject.SetActive(true);
		optionsPageView.SetContent( vo );
	}

	public void ActiveGiftPage( GuildGiftsVO vo ){
		giftPageView.gameObject.SetActive (true);
		giftPageView.SetContent (vo);
	}

	public void ActiveGiftChestView( GuildChestItemsVO vo ){
		giftPageView.ShowGifts (vo);
	}

	public void WarPageResetSelection(){
	}

	/// <summary>
	/// The time data is applied only when mainPageView is a GuildNewMain; any other main page
	/// ignores it.
	/// </summary>
	public void ActivateGvGTimePage( GvGGetTimeVO vo ){
		if (mainPageView is GuildNewMain) {
			(mainPageView as GuildNewMain).OnTimeChange(vo);
		}
	}
	/// <summary>
	/// Shows one page and hides the rest. Index 3 shows only the leaderboard page, and index 1
	/// leaves all five pages hidden. Both leaderboard lists are scrolled back each time, and any
	/// index other than 5 also calls SetInvisible on the gift page.
	/// </summary>
	public void OnTabPressed( int indexInGroup )
	{
		guildMainInfo.SetContent(mGetVO);
		leaderboardPageView.warPage.ResetDraggablePanelPosition ();
		leaderboardPageView.mightPage.ResetDraggablePanelPosition ();
        mainPageView.gameObject.SetActive (0 == indexInGroup);
        membersPageView.gameObject.SetActive (2 == indexInGroup);
        leaderboardPageView.gameObject.SetActive (3 == indexInGroup);
		optionsPageView.gameObject.SetActive (4 == indexInGroup);
		giftPageView.gameObject.SetActive (5 == indexInGroup);
		if (indexInGroup != 5) {
			giftPageView.SetInvisible();
		}
	}

    /// <summary>
    /// The result is forwarded only while the options page is active in the hierarchy; otherwise it
    /// is dropped.
    /// </summary>
    public void UndisbandSuccess( GuildUndisbandVO vo)
    {
        if (optionsPageView.gameObject.activeInHierarchy)
        {
            optionsPageView.UndisbandSuccess( vo );
        }
    }

    public void DisbandSuccess( GuildDisbandVO vo){
        if (optionsPageView.gameObject.activeInHierarchy)
        {
            optionsPageView.DisbandSuccess( vo );
        }
    }

    void K_Close()
    {
        guildMainInfo.UpdateContent();
    }
}
