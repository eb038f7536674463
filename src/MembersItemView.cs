using UnityEngine;
using System;

/**
 * A guild mate in the prayer invite list, with the button to invite them.
 */
public class MembersItemView : MonoBehaviour
{
	public UIImageButton btn_invite;

	public Action<MembersItemView, PrayerMembers> OnInviteClick;

	private PrayerMembers content;

	private void Awake()
	{
		UIEventListener.Get(btn_invite.gameObject).onClick = (GameObject go) =>
		{
			if (OnInviteClick != null && content != null)
			{
				OnInviteClick(this, content);
			}
		};
	}

	public void SetContent(PrayerMembers members)
	{
		content = members;
	}

	/** the button works only while invitations are left and this mate was not invited yet */
	public void SetInviteBtnEnable(bool enable)
	{
		btn_invite.isEnabled = enable && content != null && content.canInvite != 0;
	}
}
