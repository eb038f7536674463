/*
 * One row of the prayer invite list. SetContent hides the row for a null entry; otherwise it
 * stores inviteId and fills the name, relationship, flag, avatar and message. It also sets the
 * invite button's visibility and enabled state. Clicking the button passes the row itself to
 * OnPrayerClick.
 */
using UnityEngine;
using System;

class PrayerInviteListItemView : MonoBehaviour {

	[SerializeField]
	private OTA_UITexture ota_haedPic;
	[SerializeField]
	private OTA_UITexture ota_country;
	[SerializeField]
	private UILabel lab_playerName;
	[SerializeField]
	private UILabel lab_content;
	[SerializeField]
	private UILabel lab_relationship;
	[SerializeField]
	private UIImageButton imgBtn_Invite;

	private int curPlayerUid;

	public Action<PrayerInviteListItemView> OnPrayerClick;
	#region  Getter && Setter
	public int PlayerUid
	{
		get {
			return curPlayerUid;
		}
	}
	#endregion
	#region  Private Methods
	private void Awake()
	{
		// Plain assignment replaces any handlers already on the button, so PrayerClick is the only
		// one.
		UIEventListener.Get(imgBtn_Invite.gameObject).onClick = PrayerClick;
	} 

	public void SetContent(InviteInfoVo inviteInfoVo,bool countDown = true)
	{
		bool show = inviteInfoVo != null;
		gameObject.SetActive(show);
		// An empty row reports -1 as its PlayerUid.
		curPlayerUid = show ? inviteInfoVo.inviteId : -1;
		if (show)
		{
			UpdateContent(inviteInfoVo,countDown);
		}
	}

	/// <summary>
	/// With isDisable true the button stays visible but disabled; otherwise it is hidden.
	/// </summary>
	public void HidePrayerBtn(bool isDisable = false)
	{
		if (isDisable)
		{
			SetPrayerBtnEnable(false);
		}
		else
		{
			UpdatePrayerBtnActive(false);
		}
	}

	void UpdateContent(InviteInfoVo inviteInfoVo,bool countDown = true)
	{
		lab_playerName.text = inviteInfoVo.playerName;
		lab_relationship.text = inviteInfoVo.relationship.ToString();
		
		ota_country.SetMiscRes("flag_" + inviteInfoVo.playerCountry.ToString(),false,AssetPoolId.FLAG);
		GDS_CardVO cardvo = GDSProxy.Instance.gds_GetCard(inviteInfoVo.avatar);
		if (cardvo != null)
		{
			ota_haedPic.SetLatestCardRes(cardvo.imgID.ToString(),Card.CardSizeT.SIZE_126_126,AssetPoolId.CARD_126,false,null,false);
		}

		GDS_CardVO baseCard = GDSProxy.Instance.gds_GetCard(inviteInfoVo.baseCardId);
		
		string baseCardName = string.Empty;

		if (baseCard != null)
		{
			// NGUI colour markup shows the card name in yellow, and [-] ends the colour; the name
			// stays empty if the card is not found.
			baseCardName = "[FFFF00]" + baseCard.GetCardName() + "[-]";

		}
		string contentShow = null;
		// inviteState 1 shows the help-me text; any other state shows the request text with the
		// base card name.
		if (inviteInfoVo.inviteState == 1)
		{
			contentShow = DataStr.getString("pray.tips.helpMe");
		}
		else
		{
			contentShow = DataStr.getString("pray.tips.request", baseCardName);

		}
		lab_content.text = contentShow;

		// countDown sets whether the button is enabled, and the button is visible only when
		// inviteState is 2.
		SetPrayerBtnEnable(countDown);
		UpdatePrayerBtnActive(inviteInfoVo.inviteState == 2);



	}

	void UpdatePrayerBtnActive(bool active)
	{
		imgBtn_Invite.gameObject.SetActive(active);
	}

	void SetPrayerBtnEnable(bool enable)
	{
		imgBtn_Invite.isEnabled = enable;
	}

	void PrayerClick(GameObject go)
	{
		if (OnPrayerClick != null)
		{
			OnPrayerClick(this);
		}
	}
	#endregion
}
