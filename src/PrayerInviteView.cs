/*
 * List of team members to invite to prayer. InitView activates the object briefly and has
 * UIWrapContent create 12 recycled MembersItemView items; when creation ends it caches them, fills
 * them, deactivates and decrements the shared init counter. SetContent sorts the members by
 * lastLogin, newest first, shows the view and refreshes the items. Items scrolled into new
 * positions are refilled through OnItemMoved by data index. Invite buttons are enabled only while
 * the invite count is above 0.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// 团队祈祷界面控制类
/// </summary>
public class PrayerInviteView : MonoBehaviour,IShowView {

	[SerializeField]
	private MembersItemView membersItemPrefab;

	[SerializeField]
	private UIWrapContent wrapContent;

	[SerializeField]
	private GameObject closeButton;

	private MembersItemView[] _itemsView;
	private PrayerMembers[]  _allMembers;

	/// <summary>
	/// Only checked for null: when it is set, an invite first asks for confirmation.
	/// </summary>
	public Func<int> GetInviteTimes;

	private int inviteTimes;

	#region Getter && Setter

	public Action<bool>OnShow{get;set;}

	//邀请次数
	public int InviteTimes
	{
		get {
			return inviteTimes;
		}
		set {
			// Buttons are refreshed only when the count crosses zero: 1 to 0 disables them, 0 to 3
			// enables them, and 2 to 1 leaves them unchanged.
			if (inviteTimes > 0 && value == 0 || InviteTimes == 0 && value > 0)
			{
				UpdateAllItemBtnEnable(value);
			}
			inviteTimes = value;
		}
	}
	#endregion

	#region  Public Methods

	public void InitView() {
		//此对象数量比较大,以此方式优化InitView耗时操作
		gameObject.SetActive(true);
		wrapContent.InitItem(membersItemPrefab.gameObject,12);
		wrapContent.OnItemMoved = OnItemMoved;
		wrapContent.OnItemCreate = (GameObject go) =>
		{
			MembersItemView itemView = go.GetComponent<MembersItemView>();
			if (itemView == null) { return ; }
			itemView.OnInviteClick = OnItemInviteClick;
		};
		wrapContent.OnItemCreateDown = () =>
		{
			_itemsView = wrapContent.ItemList.ConvertAll<MembersItemView>((Transform trans)=>
			                                                              {
				return trans.GetComponent<MembersItemView>();
			                                                              }).ToArray();
			UpdateItemContent();
			gameObject.SetActive(false);
			CardPrayerView.s_initViewCount --;
		};
	}



	public void SetContent(InviteMembersVo inviteVo)
	{
		_allMembers = inviteVo.allMembers;
		// Writes the field directly, bypassing the setter; UpdateItemContent then applies the
		// enabled state to each item.
		inviteTimes = inviteVo.inviteTimes;
		// The comparator never returns 0 and puts the larger lastLogin first. Array.Sort throws if
		// allMembers is null.
		Array.Sort(_allMembers, (PrayerMembers item,PrayerMembers item2) => 
		           {
			return item.lastLogin > item2.lastLogin ? -1 : 1;
		           });
		ShowView(true);
		int memberCount = _allMembers != null ? _allMembers.Length : 0;
		wrapContent.ResetPosition(true);
		wrapContent.SetMaxCountent(memberCount);
		UpdateItemContent();
	}

	#endregion

	#region Private Methods

	void UpdateItemContent()
	{
		int memberCount = _allMembers != null ? _allMembers.Length : 0;
		PrayerMembers curMember = null;
		// _itemsView is set only when item creation ends, so InitView must have completed before
		// this runs.
		for (int i = 0,count  = _itemsView.Length; i < count; i++) {
			// Items beyond the member count are hidden; with 5 members and 12 items, 7 are hidden.
			_itemsView[i].gameObject.SetActive(i < memberCount);

			if (i < memberCount) {
				curMember = _allMembers[i];
				UpdateItemContent(_itemsView[i],curMember);
			}
		}
		wrapContent.SetMaxCountent(memberCount);
	}

	void UpdateItemContent(MembersItemView itemView,PrayerMembers content) {
		itemView.SetContent(content);
		itemView.SetInviteBtnEnable(inviteTimes > 0);
	}

	/// <summary>
	/// 邀请次数发生改变
	/// </summary>
	private void UpdateAllItemBtnEnable(int times) {

		if (_itemsView == null) { return ; }

		foreach (MembersItemView item in _itemsView)
		{
			item.SetInviteBtnEnable(times > 0);
		}
	}




	private void Awake() {
		UIEventListener.Get(closeButton).onClick = (GameObject go) => {
			ShowView(false);
		};
	}


	void OnItemMoved(GameObject go, int curIdx) {
		// curIdx indexes the sorted _allMembers array.
		UpdateItemContent(go.GetComponent<MembersItemView>(),_allMembers[curIdx]);
	}

	public void ShowView(bool show = true) {
		gameObject.SetActive(show);
		if (OnShow != null) { OnShow(show);}
	}

	void OnItemInviteClick(MembersItemView itemView, PrayerMembers prayerMembers) {
		
		if (GetInviteTimes != null) {
			ConfirmationVO vo = ConfirmationExtension.GetConfirmationVO("pray.Information.requestTimes",null,3);
			// The confirmation text is followed by the remaining invite count, for example " : 3".
			vo.Description = vo.Description + " : " + inviteTimes.ToString();
			vo.confirmCallBack = (bool confirmBtn) => {
				if (confirmBtn) {
					SendInviteInfo(itemView, prayerMembers);
				}
			};
			ApplicationFacade.Instance.SendNotification("showConfirmation",vo);
		}
		else {
			SendInviteInfo(itemView, prayerMembers);
		}
	}

	void SendInviteInfo(MembersItemView itemView, PrayerMembers prayerMembers) {
		// The member is located by uid and marked as no longer invitable before its item is
		// refreshed and the invite notification is sent.
		int index = Array.FindIndex(_allMembers,(PrayerMembers member) => {
			return member.uid == prayerMembers.uid; 
		});
	
		_allMembers[index].canInvite = 0;
		UpdateItemContent(itemView,prayerMembers);
		ApplicationFacade.Instance.SendNotification("module_prayer_send_invite",prayerMembers, "send_request");
		
	}

	#endregion
}
