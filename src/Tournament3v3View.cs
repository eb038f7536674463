/*
 * Hosts the 3v3 enroll and party pages and shows exactly one at a time, chosen by which SetContent
 * overload is called. It also owns a reward dialog that Awake creates hidden and ShowRewards
 * shows.
 */
using UnityEngine;

public class Tournament3v3View : MonoBehaviour {
	public Tournament3v3Enroll enrollView;
	public Tournament3v3Party partyView;
	public PVPRewardDialog rewardPrefab;
	private PVPRewardDialog rewardView;

	void Awake()
	{
		this.rewardView = Instantiate(rewardPrefab) as PVPRewardDialog;
		this.rewardView.transform.parent = this.transform;
		this.rewardView.transform.localScale = Vector3.one;
		this.rewardView.gameObject.SetActive(false);
	}

	public void SetContent(Tournament3v3EnrollVO vo)
	{
		partyView.gameObject.SetActive(false);
		enrollView.gameObject.SetActive(true);
		enrollView.SetContent(vo);
	}

	public void SetContent(Tournament3v3PartyVO vo)
	{
		enrollView.gameObject.SetActive(false);
		partyView.gameObject.SetActive(true);
		partyView.SetContent(vo);
	}

	public void UpdateContent(Tournament3v3InviteVO vo)
	{
		// Only the enroll page has invite rows, so invite updates go there even while the party
		// page is visible.
		enrollView.UpdateItem(vo.member);
	}

	public void ShowRewards(Tournament3v3RewardsVO vo)
	{
		this.rewardView.gameObject.SetActive(true);
		this.rewardView.ShowTournament3v3Rewards(vo);
	}

	void OnClickHome(GameObject go)
	{
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
}
