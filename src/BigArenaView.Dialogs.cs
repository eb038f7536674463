/*
 * Builds the arena view's dialogs once and forwards arena list events to them or to the action
 * handler. On Awake it creates one hidden copy each of the reward, dummy reward, ranking and dummy
 * ranking dialogs as children of the view, plus a header info panel that stays visible. The event
 * handlers read a SmallArenaVO from the event args. They then either fill the reward dialog
 * directly or pass an action string with the data to actionHandler. DummyRankingDialog reaches
 * ShowDummyReards by finding this view among its parents.
 */
using UnityEngine;
using PrivetorLab.Core;

public partial class BigArenaView : MonoBehaviour
{   
	public ArenaListItem listItemPrefab;

	public GameObject   go_list;

	public UIDraggablePanel dragPanel;

	public PVPRewardDialog rewardPrefab;

	private PVPRewardDialog rewardDlg;

	public PVPRewardDialog dummyReardPrefab;


	private PVPRewardDialog dummyRewardDlg;


	public PVPRankingDialog rankingDlgPrefab;
	
	private PVPRankingDialog rankingDlg;

	public DummyRankingDialog dummyDlgPrefab;
	
	private DummyRankingDialog dummyDlg;

	
	void Awake ()
	{
		// Each dialog is created only here, so Awake must run before any handler uses it. After
		// reparenting, the local scale is reset to one so the dialog takes on the view's scale.
		rewardDlg = Instantiate (rewardPrefab) as PVPRewardDialog;
		rewardDlg.transform.parent = transform;
		rewardDlg.transform.localScale = Vector3.one;
		rewardDlg.gameObject.SetActive (false);

		dummyRewardDlg = Instantiate (dummyReardPrefab) as PVPRewardDialog;
		dummyRewardDlg.transform.parent = transform;
		dummyRewardDlg.transform.localScale = Vector3.one;
		dummyRewardDlg.gameObject.SetActive (false);

		rankingDlg = Instantiate (rankingDlgPrefab) as PVPRankingDialog;
		rankingDlg.transform.parent = transform;
		rankingDlg.transform.localScale = Vector3.one;
		rankingDlg.gameObject.SetActive (false);

		dummyDlg = Instantiate (dummyDlgPrefab) as DummyRankingDialog;
		dummyDlg.transform.parent = transform;
		dummyDlg.transform.localScale = Vector3.one;
		dummyDlg.gameObject.SetActive (false);

		headerInfo = Instantiate (headerInfoPrefab) as ArenaTopInfo;
		headerInfo.transform.parent = transform;
		headerInfo.transform.localPosition = new Vector3(0f, 0f, -1f);
		headerInfo.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount does not shrink during the loop
	/// and counting up from 0 reaches every child.
	/// </summary>
	void _destroyAll ()
	{
		var root = go_list.transform;
		for (int i = 0; i < root.childCount; i++) {
			var child = root.GetChild (i);
			GameObject.Destroy (child.gameObject);
		}
	}


	/// <summary>
	/// vo and vo.self must be non-null. The dialog gets the full reward list and the player's own
	/// rank.
	/// </summary>
	public void ShowDummyReards (ArenaRankingListVO vo)
	{
		dummyRewardDlg.ShowDummyRewards (vo.rewards, vo.self.rank);
	}

	public void OnReward (object sender, SimpleEventArgs args)
	{
		// The cast gives null for any other type, and that null is passed on to the dialog.
		var vo = (args.data as SmallArenaVO);

		rewardDlg.ShowArenaRewards (vo);

	}

	public void OnEnter (object sender, SimpleEventArgs args)
	{
		var data = args.data as SmallArenaVO;

		// This literal equals PVPConstants.AC_ENTER; the handler decides what to do based on the
		// string.
		actionHandler.handleAction ("ac_enter", data, this);
	}

	public void OnLadder (object sender, SimpleEventArgs args)
	{
		var data = args.data as SmallArenaVO;

		// This literal equals PVPConstants.AC_GET_RANK.
		actionHandler.handleAction ("ac_get_rank", data, this);
	}
}
