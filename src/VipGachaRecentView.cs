/*
 * Shows a scrollable list of recent VIP gacha events. SetContent destroys the rows from the
 * previous call, shows the "no recent" label only when the history is empty, and creates one
 * VipGachaEventItem under the table for each non-null entry. It then lays out the table and resets
 * the scroll panel. Enabling the view shows the screen mask and disabling it hides the mask, so
 * the close button, which deactivates the GameObject, also removes the mask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class VipGachaRecentView : MonoBehaviour
{

	public List<VipGachaEventItem> vipEventList = new List<VipGachaEventItem>();
	public GameObject closeBtn;
	public UIDraggablePanel dragPanel;
	public VipGachaEventItem eventItemPrefab;
	public UITable table;
	public UILabel noRecent;

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get (closeBtn).onClick = OnCloseClicked;
	}

	private void Update ()
	{

	}

	void OnEnable ()
	{
		MainContainer.ShowScreenMask (true);
	}

	void OnDisable ()
	{
		MainContainer.ShowScreenMask (false);
	}

	public void OnCloseClicked (GameObject go)
	{
		gameObject.SetActive (false);
	}

	public void SetContent (VipGachaEventsVO vo)
	{
		// A null VO leaves the rows from the previous call in place.
		if (vo == null) {
			return;
		}

		ClearEventsList ();

		if (vo.history.Length > 0) {
			noRecent.gameObject.SetActive (false);
		} else {
			noRecent.gameObject.SetActive (true);
		}
		foreach (VipGachaEventVO eventVo in vo.history) {
			if (eventVo != null) {
				VipGachaEventItem vipGachaEventItem = Instantiate (eventItemPrefab) as VipGachaEventItem;
				// After the row is parented, its local position and scale are reset so that it
				// starts at the table origin at unit size. The table.Reposition call below then
				// lays the rows out.
				vipGachaEventItem.gameObject.transform.parent = table.gameObject.transform;
				vipGachaEventItem.gameObject.transform.localPosition = new Vector3 (0, 0, 0);
				vipGachaEventItem.gameObject.transform.localScale = new Vector3 (1, 1, 1);

				vipGachaEventItem.SetContent (eventVo);
				vipEventList.Add (vipGachaEventItem);
			}
		}
		table.Reposition ();
		dragPanel.ResetPosition ();
	}

	public void ClearEventsList ()
	{
		table.Reposition ();
		dragPanel.ResetPosition ();
		foreach (VipGachaEventItem item in vipEventList) {
			if (item.gameObject != null) {
				// DestroyImmediate removes each row in the same frame, so the Reposition at the
				// end of SetContent sees only the new rows.
				DestroyImmediate (item.gameObject);
			}
		}
		vipEventList.Clear ();
		dragPanel.ResetPosition ();
	}

	IEnumerator ResetPosition ()
	{
		yield return 2;
		table.Reposition ();
		dragPanel.ResetPosition ();
	}

}
