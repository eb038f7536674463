/*
 * Player ranking dialog. Awake creates the player's own row and 120 list rows spaced 63 units
 * apart, with every second row's background hidden to make stripes. setList fills the visible
 * rows, hides the rest and fills the own row. Opening and closing toggle the screen mask and send
 * a notification with false or true. Closing through onCloseClick also sends an exit notification.
 */
using UnityEngine;
using PrivetorLab.Core;
using System.Collections.Generic;
using PrideRo;

public class PVPRankingDialog : MonoBehaviour
{

	public IActionHandler actionHandler;
	
	public GameObject go_list;
	
	public UIDraggablePanel dragPanel;
	
	public PlayerRankingItem itemPrefab;
	
	public GameObject go_myself;
	
	private PlayerRankingItem myself;
	
	private List<PlayerRankingItem> itemList = new List<PlayerRankingItem> ();
	
	/// <summary>
	/// Caps the number of rows shown. Longer results are cut off.
	/// </summary>
	private int nMax = 120;
	
	void Awake ()
	{
		myself = Instantiate (itemPrefab) as PlayerRankingItem;
		myself.transform.parent = go_myself.transform;
		myself.transform.localPosition = new Vector3(5f, 0f, -1f);
		myself.transform.localScale = Vector3.one;
		myself.btn_view.gameObject.SetActive(false);
		
		for (int i = 0; i < nMax; i++) {
			var e = Instantiate (itemPrefab) as PlayerRankingItem;
			// actionHandler is read at Awake time, so it must be set beforehand. Assigning it
			// later does not reach rows that already exist.
			e.actionHander = actionHandler;
			e.transform.parent = go_list.transform;
			e.transform.localScale = Vector3.one;
			e.transform.localPosition = new Vector3(0f, - i * 63, -1f);
			itemList.Add (e);
			
			// Odd indices (1, 3, 5, and so on) get a transparent background, giving alternating
			// stripes.
			if ((i + 1) %2 == 0) {
				e.bg.alpha = 0f;
			}
		}
	}
	
	void Start ()
	{
	
	}
	
	void OnEnable(){
		MainContainer.ShowScreenMask(true,false,false,null, null, 0.6f);
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view", false);
	}

	void OnDisable(){
		MainContainer.ShowScreenMask(false,false,false,null, null, 0.6f);
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view", true);
	}

	public void setList (ArenaRankingListVO avo, string type = "")
	{
		gameObject.SetActive (true);
		var count = avo.result.Count;
		
		// max is the smaller of the result count and the row cap. For example, 30 results with a
		// cap of 120 fill rows 0 to 29 and hide rows 30 to 119.
		int max = Mathf.Min(count, nMax);
		
		int scoreItemId = avo.scoreId;

		for (int i = 0; i < nMax; i++) {
			if (i < max) {
				// List rows pass -1 as the limit, so they always show the exact rank. Only the own
				// row gets globalRankLimitation.
				itemList [i].SetContent (avo.result [i], type,scoreItemId,avo.isGlobal,-1);
			}
			if ((i + 1) % 2 == 0) {
				itemList [i].bg.alpha = 0f;
			}
			itemList [i].gameObject.SetActive(i < max);
			
		}
		
		// Only the own row receives avo.globalRankLimitation, so only it can show a "limit+" rank.
		myself.SetContent (avo.self,type ,scoreItemId ,avo.isGlobal,avo.globalRankLimitation);
		
		// Resetting the drag panel scrolls back to the top for the new list.
		dragPanel.ResetPosition ();
	}

	public void onCloseClick ()
	{
		gameObject.SetActive (false);


		ApplicationFacade.Instance.SendNotification("notification_exit_pvp_ranking", true);
	}
}
