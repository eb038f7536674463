/*
 * Builds the guild member list and drives the action bar under it. SetContent turns a
 * GuildMembersVO into GuildMemberScrollViewItem rows under a UIGrid and selects the first row.
 * Each row click comes back through ClickHappened, which records the chosen member and shows the
 * buttons allowed by the player's memberType against the chosen member's. Promote, demote and kick
 * go through a confirmation notification and then GuildProxy. The rank-type popup requests the
 * list again with a new rankType and clears the rows until SetContent is called again. Start must
 * run first, because it fetches gp and fills the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRo;

public class GuildMembersPageView : MonoBehaviour
{
	public UILabel membersLabel;
	public GameObject inviteBtn;
	public UIDraggablePanel dragPanel;
	public UIGrid table;
    public GameObject promoteBtn;
    public GameObject demoteBtn;
    public GameObject kickBtn;
    public GameObject battleBtn;
	public GameObject mailBtn;
	public GameObject playerInfoBtn;
    public UILabel guildNameLabel;
    public UILabel playerNameLabel;
    public GameObject bottomBar;
	public UILabel guildName;
	public UILabel offcierInfo;

	public GuildMembersVO _vo;
	public GuildMainView parentView;
	public GuildMemberScrollViewItem itemPrefab;
	public GuildInviteView inviteView;
	public List<GuildMemberScrollViewItem> memberList = new List<GuildMemberScrollViewItem>();
    /// <summary>
    /// Fetched in Start. Promote, demote, kick and the popup change all call through it.
    /// </summary>
    private GuildProxy gp;
    /// <summary>
    /// Taken from guildInfo.memberType in SetContent: 1 leader, 2 officer, 3 member, as in the row
    /// titles.
    /// </summary>
    private int myMemberType;
    public GameObject BG;
	public UILabel officerNumLabel;
	public UIPopupList guildRankTypeList;
	public ArrowButton arrowBtn;
	private int rankType;
	/// <summary>
	/// Maps each localized popup label to the rankType sent to the server. Types 3 and 4 are not
	/// offered. Dictionary.Add throws on a duplicate key, so the five localized labels must all
	/// differ.
	/// </summary>
	Dictionary<string, int> guildRankTypeDict = new Dictionary<string, int>();
    /// <summary>
    /// The member the action buttons act on. It is set by ClickHappened and by the player's own row
    /// in SetContent.
    /// </summary>
    public GuildMemberVO chooseClickedItem;
	/// <summary>
	/// The row matched in ClickHappened, which OnBGClicked and OnDisable un-highlight.
	/// </summary>
	private GuildMemberScrollViewItem choosedScrollViewItem;
	// Use this for initialization

	void Start ()
	{
		UIEventListener.Get(inviteBtn).onClick = OnInviteBtnClicked;
        UIEventListener.Get(promoteBtn).onClick = OnPromoteBtnClicked;
        UIEventListener.Get(demoteBtn).onClick = OndemoteBtnClicked;
        UIEventListener.Get(kickBtn).onClick = OnkickBtnClicked;
        UIEventListener.Get(battleBtn).onClick = OnBattleBtnClicked;
        UIEventListener.Get( mailBtn ).onClick = OnMailBtnClicked;
		UIEventListener.Get( playerInfoBtn ).onClick = OnPlayerInfoClicked;
		if (GameObject.Find( "Background" )==null) {
			Debug.LogError("back ground is null");
		}
        UIEventListener.Get(BG).onClick = OnBGClicked;
        gp = ApplicationFacade.Instance.RetrieveProxy( "GuildProxy" ) as GuildProxy;

		guildRankTypeDict.Clear ();  
		guildRankTypeDict.Add (DataStr.getString ("common.level"), 0);
		guildRankTypeDict.Add (DataStr.getString ("guild.members.pullDownMenu.mightLife"), 1);
		guildRankTypeDict.Add (DataStr.getString ("guild.members.pullDownMenu.mightWeekly"), 2);
		guildRankTypeDict.Add (DataStr.getString ("guild.members.pullDownMenu.exploitsLife"), 5);
		guildRankTypeDict.Add (DataStr.getString ("guild.members.pullDownMenu.exploitsWeekly"), 6);
		if (guildRankTypeList != null) {
			foreach (string key in guildRankTypeDict.Keys) {
				guildRankTypeList.items.Add (key);
			}
		}
		UIEventListener.Get (guildRankTypeList.gameObject).onClick = OnPopupListClicked;
    }

	private void ActiveByLeader(bool bLeader) {
		inviteBtn.SetActive( bLeader );
	}

	public void ClearList() {
		foreach (GuildMemberScrollViewItem vi in memberList) {
			GameObject.Destroy (vi.gameObject);
		}
		memberList.Clear ();
		dragPanel.ResetPosition ();
	}

	/// <summary>
	/// A null vo only logs a warning and keeps the current list.
	/// </summary>
	public void SetContent( GuildMembersVO vo )
	{
		if (vo == null) {
			Debug.LogWarning( "GuildMembersVO is null!" );
			return;
		}
		_vo = vo;
		ClearList();
        myMemberType = vo.guildInfo.memberType;
        // Invite is shown to leaders and officers, whose memberType is below 3.
        inviteBtn.SetActive( myMemberType < 3);
        guildNameLabel.text = vo.guildInfo.name;
		// Shows the officer count as "officers/max", for example "3/5". The [FFFFFF] tag makes
		// NGUI draw the count in white after the title.
		string offcierNum = vo.guildInfo.officers.ToString () + "/" + vo.guildInfo.maxOfficer.ToString();
		offcierInfo.text = ( vo.guildInfo.officerAlias!=null && vo.guildInfo.officerAlias.Length>0 ? vo.guildInfo.officerAlias : DataStr.getString("guild.title.officer") );
		offcierInfo.text += ":         [FFFFFF]" + offcierNum;
		GuildMemberScrollViewItem firstItem = null;
        chooseClickedItem = null;
		// Rows are created only for non-null members and only when a prefab is set. The row whose
		// name equals the player's name is marked IsMe.
		foreach (GuildMemberVO member in vo.allMembers) {
			if (member!=null && itemPrefab!=null) {
				GuildMemberScrollViewItem item = GameObject.Instantiate( itemPrefab ) as GuildMemberScrollViewItem;
				if (firstItem == null) {
					firstItem = item;
				}
				item.transform.parent = table.transform;
				item.transform.localPosition = new Vector3( 0, 0, 0 );
				item.transform.localScale = new Vector3( 1, 1, 1 );
				item.memberScrollViewManager = gameObject;
				memberList.Add( item );
				item.SetContent( member, vo.guildInfo, rankType );
				if ( member.name == vo.playerInfo.name ) {
					item.IsMe( true );
                    chooseClickedItem = member;
				}
			}
		}
		// The count comes from guildInfo.members, not from the number of rows built.
		int count = vo.guildInfo.members;
		membersLabel.text = count.ToString() + "/" + vo.guildInfo.maxMember.ToString();
		dragPanel.ResetPosition();
		// The scroll position is reset now and again later through FPSDisplay.SetTimeout(200).
		FPSDisplay.SetTimeout(200, delegate() {
			dragPanel.ResetPosition();
		});
		// Makes the NGUI grid lay out the new children on its next update.
		table.repositionNow = true;
		// 设置第一项选中状态
		if (firstItem != null) {
			// OnChoosed sends ClickHappened back to this page, which replaces chooseClickedItem
			// with the first member and sets up the bottom bar for that member.
			firstItem.OnChoosed( firstItem.gameObject );
		}
	}

	/// <summary>
	/// GetComponentInChildren finds only active rows and takes the first in hierarchy order.
	/// </summary>
	public void SelectFirst(){
		GuildMemberScrollViewItem first = gameObject.GetComponentInChildren<GuildMemberScrollViewItem> ();
		if (first != null) {
			first.OnChoosed( first.gameObject );
		}
	}

	public void OnInviteBtnClicked( GameObject go )
    {
        inviteView.gameObject.SetActive(true);
    }

	public void OnMailBtnClicked( GameObject go )
	{
		if (chooseClickedItem != null) {
			MailItemVO vo = new MailItemVO ();
			vo.sendToName = chooseClickedItem.name;
			vo.isInbox = false;
			ApplicationFacade.Instance.SendNotification ("module_compose_mail" , vo );
		}
	}

	public void OnPlayerInfoClicked( GameObject go )
	{
		if (chooseClickedItem != null) {
			PlayerInfoProxy pf = ApplicationFacade.Instance.RetrieveProxy( "PlayerInfoProxy" ) as PlayerInfoProxy;
			if (pf != null)
				pf.GetOtherPlayerInfo(chooseClickedItem.uid.ToString(),-1);
		}
	}
    
	/// <summary>
	/// A leader promoting an officer is asked to confirm a new leader, and a leader promoting a
	/// member is asked to confirm a promotion. Every other case sends the request without asking.
	/// The callback reads chooseClickedItem when the answer comes, not when the button was pressed.
	/// </summary>
	public void OnPromoteBtnClicked( GameObject go )
	{
		string notice = string.Empty;
        if (chooseClickedItem != null)
        {
            if (myMemberType == 1 && chooseClickedItem.memberType == 2)
            {
				notice = DataStr.getString("guild.confirm.newLeader", chooseClickedItem.name );
				ConfirmationVO cVO = new ConfirmationVO( notice, string.Empty, 3, new ConfirmationVO.ConfirmCallback( delegate( bool yes ) {
					if (yes) {
						gp.promoteGuildMemeber( chooseClickedItem.uid.ToString() );
					} else {
						// do nothing
					}
					OnBGClicked( null );
				} ), false );
				cVO.IngoreMask = true;
				ApplicationFacade.Instance.SendNotification( "showConfirmation", cVO );
            }else if (myMemberType == 1 && chooseClickedItem.memberType == 3)
            {
				notice = DataStr.getString("guild.confirm.promote", chooseClickedItem.name );
				ConfirmationVO cVO = new ConfirmationVO( notice, string.Empty, 3, new ConfirmationVO.ConfirmCallback( delegate( bool yes ) {
					if (yes) {
						gp.promoteGuildMemeber( chooseClickedItem.uid.ToString() );
					} else {
						// do nothing
					}
					OnBGClicked( null );
				} ), false );
				cVO.IngoreMask = true;
				ApplicationFacade.Instance.SendNotification( "showConfirmation", cVO );
            }
            else
            {
                gp.promoteGuildMemeber(chooseClickedItem.uid.ToString());
            }
        }
	}

    /// <summary>
    /// Asks for confirmation only when a leader demotes an officer; every other case sends the
    /// request directly.
    /// </summary>
    public void OndemoteBtnClicked( GameObject go )
    {
		string notice = string.Empty;
        if (chooseClickedItem != null)
        {
            if (myMemberType == 1 && chooseClickedItem.memberType == 2)
            {
				notice = DataStr.getString("guild.confirm.demote", chooseClickedItem.name );
				ConfirmationVO cVO = new ConfirmationVO( notice, string.Empty, 3, new ConfirmationVO.ConfirmCallback( delegate( bool yes ) {
					if (yes) {
						gp.demoteGuildMemeber( chooseClickedItem.uid.ToString() );
					} else {
						// do nothing
					}
					OnBGClicked( null );
				} ), false );
				cVO.IngoreMask = true;
				ApplicationFacade.Instance.SendNotification( "showConfirmation", cVO );
            }
            else
            {
                gp.demoteGuildMemeber(chooseClickedItem.uid.ToString());
            }
        }
    }

	/// <summary>
	/// The bottom bar is dismissed even when no member is selected.
	/// </summary>
	public void OnBattleBtnClicked( GameObject go )
	{
		if (chooseClickedItem != null) {
			string enemy = chooseClickedItem.uid.ToString();
			VersusProxy vp = ApplicationFacade.Instance.RetrieveProxy( "VersusProxy" ) as VersusProxy;
			vp.EnterVersusGuildMember(new object[]{enemy});
		}
		OnBGClicked( null );
	}

    /// <summary>
    /// A kick always asks for confirmation first, and the callback uses the member selected when
    /// the answer comes.
    /// </summary>
    public void OnkickBtnClicked( GameObject go )
    {
        string notice = string.Empty;
        if (chooseClickedItem != null)
        {
			notice = DataStr.getString("guild.confirm.kick", chooseClickedItem.name );
			ConfirmationVO cVO = new ConfirmationVO( notice, string.Empty, 3, new ConfirmationVO.ConfirmCallback( delegate( bool yes ) {
				if (yes) {
					gp.kickGuildMemeber( chooseClickedItem.uid.ToString() );
				} else {
					// do nothing
				}
				OnBGClicked( null );
			} ), false );
			cVO.IngoreMask = true;
			ApplicationFacade.Instance.SendNotification( "showConfirmation", cVO );
        }
        else
        {
            Debug.LogError("choosed item is null!");
        }
    }

	/// <summary>
	/// Clicking the player's own row (matched by uid) hides the bar. A leader sees all four buttons
	/// for an officer, and everything but demote for a member. An officer can only kick members,
	/// and a member can only battle. For another leader, only the bar is shown and the buttons keep
	/// their last state. Every row then gets ClickHappened so other ranks drop their highlight.
	/// </summary>
	public void ClickHappened( GuildMemberVO voValue ){
		chooseClickedItem = voValue;
        if (voValue.uid.ToString() != _vo.playerInfo.uid )
        {
            if (myMemberType == 1)
            {
                if (chooseClickedItem.memberType == 1)
                {
                    ActiveBottomBar( true );
                }
                else if (chooseClickedItem.memberType == 2)
                {
                    ActiveBottomBar( true );
                    demoteBtn.SetActive(true);
                    promoteBtn.SetActive(true);
                    kickBtn.SetActive(true);
                    battleBtn.SetActive(true);
                }
                else
                {
                    ActiveBottomBar( true );
					// cannot be demote a member
                    demoteBtn.SetActive(false);
                    kickBtn.SetActive(true);
                    promoteBtn.SetActive(true);
                    battleBtn.SetActive(true);
                }
            }
            else if (myMemberType == 2)
            {
                if (chooseClickedItem.memberType == 1)
                {
                    ActiveBottomBar( true );
                    demoteBtn.SetActive(false);
                    promoteBtn.SetActive(false);
                    kickBtn.SetActive(false);
                    battleBtn.SetActive(true);
                }
                else if (chooseClickedItem.memberType == 2)
                {
                    ActiveBottomBar( true );
                    demoteBtn.SetActive(false);
                    promoteBtn.SetActive(false);
                    kickBtn.SetActive(false);
                    battleBtn.SetActive(true);
                }
                else
                {
                    ActiveBottomBar( true );
                    demoteBtn.SetActive(false);
					promoteBtn.SetActive(false);
                    kickBtn.SetActive(true);
                    battleBtn.SetActive(true);
                }
            }
            else
            {
                ActiveBottomBar( true );
                demoteBtn.SetActive(false);
				promoteBtn.SetActive(false);
                kickBtn.SetActive(false);
                battleBtn.SetActive(true);
            }
        }
        else
        {
            OnBGClicked( null );
        }
		foreach (GuildMemberScrollViewItem v in memberList) {
			if ( v != null && v.gameObject != null )
				v.gameObject.SendMessage( "ClickHappened", voValue );
			// for item who match the clicked
			if (v.vo.rank == voValue.rank && voValue.uid.ToString() != _vo.playerInfo.uid ) {
				choosedScrollViewItem = v;
			}
		}
	}

	/// <summary>
	/// Restarts the bar's TweenPosition from its start so it slides in on every selection; the bar
	/// must carry a TweenPosition.
	/// </summary>
	private void ActiveBottomBar( bool bActive )
	{
        if (bActive)
        {
            bottomBar.SetActive(true);
            bottomBar.gameObject.GetComponent<TweenPosition>().ResetToBegin();
            bottomBar.gameObject.GetComponent<TweenPosition>().Play(true);
        } else {
            bottomBar.SetActive(false);
        }
	}

	/// <summary>
	/// Does nothing while the page is inactive. Otherwise it hides the bar, un-highlights the
	/// remembered row and closes the popup through OnSelect(false).
	/// </summary>
	public void OnBGClicked( GameObject go )
	{
		if ( !gameObject.activeInHierarchy ) {
			return;
		}
		// dismiss bottom bar
		bottomBar.SetActive (false);
		if (choosedScrollViewItem != null) {
			choosedScrollViewItem.UnClick();
		}
		guildRankTypeList.OnSelect (false);
	}

	/// <summary>
	/// Each time the page is enabled, the popup goes back to its first item (level) and the first
	/// active row is selected.
	/// </summary>
	void OnEnable(){
		if (guildRankTypeList != null && guildRankTypeList.items.Count > 0) {
			guildRankTypeList.selection = guildRankTypeList.items[0];
		}
		SelectFirst ();
	}

	void OnDisable(){
		// close bottom bar
		bottomBar.SetActive (false);
		if (choosedScrollViewItem != null) {
			choosedScrollViewItem.UnClick();
		}
	}

	public void OnPopupListClicked( GameObject go ){
		if (arrowBtn != null) {
			arrowBtn.Click (go);
		}
	}

	/// <summary>
	/// Unknown labels and the current type are ignored. Otherwise the list is requested again from
	/// page "0" with the new rankType and the rows are cleared.
	/// </summary>
	void OnSelectionChange( string item )
	{
		if (guildRankTypeDict.ContainsKey (item)&&rankType!=guildRankTypeDict[item]) {
			rankType = guildRankTypeDict[item];
			gp.getGuildMembers ( _vo.guildInfo.id.ToString (), "0", rankType );
			ClearList ();
		}

	}
}
