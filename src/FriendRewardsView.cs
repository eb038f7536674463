/*
 * Drives the friend-code screen, which has two modes chosen by FriendRewardsVO.bShowInvite. The
 * invite panel lists reward tiers earned by sharing one's own code. The input panel is where a
 * player enters an inviter's code and sees the rewards for doing so. Button clicks become actions
 * on actionHandler under the FR_ keys, while tier and card clicks from the child views are relayed
 * through listItemClickHandler and cardClickHandler. Tier views are pooled in m_CollectItemList
 * and reused across SetContent calls, and showExtraRewards reuses one lazily created reward
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;

public class FriendRewardsView : MonoBehaviour {
	
	public const string FR_FACEBOOK = "fr_facebook";
	public const string FR_CONFIRM = "fr_confirm";
	public const string FR_INTRODUCE = "fr_introduce";
	
	public FriendRewardsCollectItemView.OnCollectItemClick listItemClickHandler;
	public FriendRewardsCollectItemView.OnRewardCardClick cardClickHandler;
	
	public IActionHandler actionHandler;
	
	public GameObject inputPanel;
	public GameObject invitePanel;
	
	public GameObject homeButton;

	public Card cardPrefab;
	public ItemObj itemPrefab;
	
	public TierGachaRewardDialog friendRewardsPrefab;
	private TierGachaRewardDialog friendRewardsDialog;
	
	public UILabel m_titleLb;
	
	public GameObject facebookShareButton;
		
	public GameObject inviteItemObj;
	public UITable inviteTable;
	public UIDraggablePanel inviteDragPanel;
	public UILabel m_myCodeLb;
	public UILabel m_acceptTipLb;
	public UILabel m_acceptedLb;
	
	//input
	public GameObject confirmObj;
	public GameObject confirmedObj;
	public GameObject confirmButton;
	public Transform rewardRoot;
	public UIGrid inputRewardsGrid;
	
	public UILabel m_inviterCodeLb;
	
	public GameObject introduceButton;
	
	public List<FriendRewardsCollectItemView> m_CollectItemList = new List<FriendRewardsCollectItemView>();


	void Awake () {
		if (homeButton != null)
		{
			UIEventListener.Get(homeButton).onClick = OnHomeClick;
		}
		
		if (facebookShareButton != null)
		{
			UIEventListener.Get(facebookShareButton).onClick = OnFacebookClick;
		}
		if (introduceButton != null)
		{
			UIEventListener.Get(introduceButton).onClick = OnIntroduceClick;
		}
		
		
		if (confirmButton != null)
		{
			UIEventListener.Get(confirmButton).onClick = OnConfirmInviterCodeClick;
		}
		
		// On this device model, the Facebook share button is hidden after its listener has been
		// set.
		if (KPlatform.getDeviceInfo().model == "iPod4,1")
		{
			facebookShareButton.SetActive(false);
		}

	}
	
	void OnHomeClick(GameObject obj)
	{
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
	
	void OnFacebookClick(GameObject obj)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction(FR_FACEBOOK, null, this);
		}
	}
	
	void OnIntroduceClick(GameObject obj)
	{
		if(actionHandler != null)
		{
			actionHandler.handleAction(FR_INTRODUCE, null, this);
		}
		
	}
	
	void OnConfirmInviterCodeClick(GameObject obj)
	{
		if(actionHandler != null)
		{
			// The entered code is lower-cased before it is handed to the action handler.
			actionHandler.handleAction(FR_CONFIRM, m_inviterCodeLb.text.ToLower(), this);
		}
	}
	
	/// <summary>
	/// Both relays call the assigned delegates directly, so listItemClickHandler and
	/// cardClickHandler need to be set before any tier or card is clicked.
	/// </summary>
	void ItemClickHandler(FriendRewardsCollectItemVO collectitem)
	{
		listItemClickHandler(collectitem);
	}

	void CardClickHandler(DeckItemVO card)
	{
		cardClickHandler(card);
	}
	
	public void SetContent(FriendRewardsVO vo)
	{
		if(vo.bShowInvite)
		{
			m_titleLb.text = DataStr.getString("friendcode.invite.title2");
			
			ApplicationFacade.Instance.SendNotification("showSideToolBar", "friend_rewards_invite");
					// Reward icons inside every pooled tier are destroyed before the tiers are
					// refilled, because the tier's SetContent only appends. The child count is
					// read once and child 0 is removed on each pass, since DestroyImmediate
					// detaches it at once. With 3 children, three passes each remove the current
					// first child.
					for(int i=0; i<m_CollectItemList.Count; i++)
					{
						for(int n = m_CollectItemList[i].rewardsRoot.transform.childCount, j = 0; j < n; j++)
						{
							Transform t =m_CollectItemList[i].rewardsRoot.transform.GetChild(0);
							DestroyImmediate(t.gameObject);
						}
					}
			inputPanel.SetActive(false);
			invitePanel.SetActive(true);
			
			// The scroll position is kept unless the data asks for a reset.
			if(vo.bResetDragPanel)
			{
				inviteDragPanel.ResetPosition();
			}
			
			m_myCodeLb.text = vo.myFriendCode;
			m_acceptedLb.text = vo.availableUserCount.ToString();
			m_acceptTipLb.text = string.Format(DataStr.getString("friendcode.invite.invitenumber2"), vo.levelLimit);
			
			//convert
			if(vo.collectItems != null && vo.collectItems.Length>0)
			{
				// The pool only grows. Views are created for indices from the current pool size up
				// to the tier count: a pool of 4 and 6 tiers creates InviteReward4 and
				// InviteReward5. Indexing with i right after Add works because i equals the old
				// count.
				for(int i=m_CollectItemList.Count;i<vo.collectItems.Length;i++)
				{
					GameObject itemObj = Instantiate(inviteItemObj) as GameObject;
					itemObj.name = "InviteReward" + i;
					itemObj.transform.parent = inviteDragPanel.transform;
					itemObj.transform.localScale = Vector3.one;
					m_CollectItemList.Add(itemObj.GetComponent<FriendRewardsCollectItemView>());
					m_CollectItemList[i].clickCollectItemHandler += ItemClickHandler;
					m_CollectItemList[i].clickRewardCardHandler += CardClickHandler;
				}
				
				// Surplus pooled views are hidden rather than destroyed; a pool of 4 with 2 tiers
				// hides items 2 and 3. The tier's SetContent reactivates any view it fills.
				for(int i=vo.collectItems.Length;i<m_CollectItemList.Count;i++)
				{
					m_CollectItemList[i].gameObject.SetActive(false);
				}
				
				for(int i=0;i<vo.collectItems.Length;i++)
				{
					m_CollectItemList[i].SetContent(vo.collectItems[i], vo.levelLimit);
				}
				
				inviteTable.Reposition();
			}
			else
			{
				// With no tiers, the whole list is hidden.
				inviteDragPanel.gameObject.SetActive(false);
			}
		}
		else
		{
			m_titleLb.text = DataStr.getString("friendcode.invite.title1");
			
			ApplicationFacade.Instance.SendNotification("showSideToolBar", "friend_rewards_input");
			
			invitePanel.SetActive(false);
			inputPanel.SetActive(true);
			m_inviterCodeLb.text = string.Empty;
			// An inputState of 1 shows the confirmed view; any other value shows code entry.
			SetInputState(vo.inputState == 1);
			
			// Same clear-all pattern as the invite branch: the count is fixed up front and the
			// first child is destroyed on each pass.
			for(int i = rewardRoot.childCount, j = 0; j < i; j++)
			{
				Transform t = rewardRoot.GetChild(0);
				DestroyImmediate(t.gameObject);
			}
			
			// With nothing to show, the method returns with the root left empty and the grid not
			// repositioned.
			if(vo.invitedRewards == null || vo.invitedRewards.Length == 0)
			{
				return;
			}
			for(int i=0; i< vo.invitedRewards.Length; i++)
			{
				// At most FriendRewardsMediator.inputRewardMax rewards are shown. The cap is on
				// the index, so null entries are skipped but still count toward it.
				if(i == FriendRewardsMediator.inputRewardMax)
				{
					break;
				}
				if(vo.invitedRewards[i] != null)
				{
					if(vo.invitedRewards[i].card != null)
					{
						DeckItemVO card = vo.invitedRewards[i].card;
						card.count = vo.invitedRewards[i].count;
						Card icard = Instantiate(cardPrefab) as Card;
						icard.SetContent(card);
						icard.lb_num.color = Color.white;
						// Card clicks here go to OnCardClick below, which feeds the same
						// cardClickHandler the tier views use.
						icard.clickHandler += OnCardClick;
						icard.transform.parent = rewardRoot;
						icard.transform.localScale = Vector3.one;
						icard.transform.localPosition = Vector3.zero;
					}
					else if(vo.invitedRewards[i].extra != null)
					{
						vo.invitedRewards[i].extra.fixData();
						vo.invitedRewards[i].extra.count = vo.invitedRewards[i].count;
						ItemObj item = Instantiate(itemPrefab) as ItemObj;
						item.SetContent(vo.invitedRewards[i].extra);
						item.l_name.color = m_acceptTipLb.color;
						item.l_name.gameObject.SetActive(true);
						item.l_name.transform.localPosition = new Vector3(0, 80, -3);
						item.l_num.color = Color.white;
						item.transform.parent = rewardRoot;
						item.transform.localScale = Vector3.one;
						item.transform.localPosition = Vector3.zero;
					}
				}

			}
			inputRewardsGrid.Reposition();
		}
	}
	
	public void SetInputState(bool confirmok)
	{
		confirmObj.SetActive(!confirmok);
		confirmedObj.SetActive(confirmok);
	}
	
	/// <summary>
	/// Re-applies the state already stored in that tier's data, so update the state there before
	/// calling. index must lie within the pool.
	/// </summary>
	public void SetCollectButtonState(int index)
	{
		m_CollectItemList[index].SetCollectButtonState();
	}

	
	public void OnCardClick(object sender, SimpleEventArgs args)
	{
		// The payload is read with an as cast, so a payload of another type reaches
		// cardClickHandler as null.
		DeckItemVO card = args.data as DeckItemVO;
		CardClickHandler(card);
	}
	
	public void showExtraRewards(QuestRewardNewVO[] rewards, System.Action callback = null)
	{
		// The dialog is created once and then reused. Each call re-parents and positions it,
		// replaces its rewards and closeCallback, then shows it and refits it to the screen.
		if (friendRewardsDialog == null)
		{
			friendRewardsDialog = Instantiate(friendRewardsPrefab) as TierGachaRewardDialog;
		}
		
		friendRewardsDialog.transform.parent = this.transform;
		friendRewardsDialog.transform.localScale = Vector3.one;
		friendRewardsDialog.transform.localPosition = new Vector3(0, 0, -401);
		
		friendRewardsDialog.SetTitleText("friendcode.invite.rewards");
		friendRewardsDialog.setRewards(rewards, -1, -1);
		friendRewardsDialog.closeCallback = callback;
		friendRewardsDialog.show(true);
		friendRewardsDialog.GetComponent<ScreenAdapter>().ReAdjust();
	}
	
}
