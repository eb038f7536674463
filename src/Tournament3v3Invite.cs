/*
 * Renders one member row in the 3v3 invite list and turns its button click into an invite, a
 * confirmed cancel or an accept, chosen by the member's invite state.
 */
using UnityEngine;

public class Tournament3v3Invite : MonoBehaviour {
	public GuildMemberScrollViewItem guildItem;
	public UIImageButton buttonInvite;
	public UILabel labelInvite;
	public Tournament3v3MemberVO data;

	public void SetContent(Tournament3v3MemberVO vo)
	{
		data = vo;
		guildItem.SetContent(vo, new GuildInfo(), 0);
		// States 0 and 4 disable the button; states 2, 3 and 4 have their own label, and any other
		// state shows the generic invite text.
		buttonInvite.isEnabled = !(vo.invite == 0 || vo.invite == 4);
		switch (vo.invite) {
		case 2:
			labelInvite.text = DataStr.getString("teamLeague.button.invited");
			break;
		case 3:
			labelInvite.text = DataStr.getString("teamLeague.button.acceptInvitation");
			break;
		case 4:
			labelInvite.text = DataStr.getString("teamLeague.button.invitationAccepted");
			break;
		default:
			labelInvite.text = DataStr.getString("common.sidebar.invite");
			break;
		}
	}

	void OnClickInvite(GameObject go)
	{
		switch (data.invite) {
		case 1:
			TournamentProxy.Instance.Invite3v3(data.uid);
			break;
		case 2: {
			// Cancelling goes through a warning dialog whose callback, OnCancelInvite, calls the
			// proxy only when the answer is ok.
			ConfirmationVO mVo = new ConfirmationVO(DataStr.getString("teamLeague.hintBoard.cancelInvitation"), null, 3, OnCancelInvite);
			ApplicationFacade.Instance.SendNotification("showWarning", mVo);
		}
			break;
		case 3:
			TournamentProxy.Instance.Accept3v3Invite(data.uid);
			break;
		default:
			break;
		}
	}

	void OnCancelInvite(bool ok)
	{
		if (ok) {
			TournamentProxy.Instance.CancelInvite3v3(data.uid);
		}
	}
}
