/*
 * Shows recent gacha events as a scrollable list of rows and dims the screen behind it while
 * enabled. SetContent destroys the previous rows, creates one row per non-null event under the
 * table, then lays out the table and resets the scroll panel. Closing deactivates the object, and
 * OnDisable then removes the mask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GachaRecentView : MonoBehaviour {
	public GameObject closeBtn;
	public UIDraggablePanel dragPanel;
	public GachaEventItem eventItemPrefab;
	public UITable table;
	public UILabel noRecent;

	public List<GachaEventItem> eventList = new List<GachaEventItem>();

	// Use this for initialization
	private void Start() {
		UIEventListener.Get(closeBtn).onClick = OnCloseClicked;
	}

	// Update is called once per frame
	private void Update() {

	}

	private void OnEnable() {
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
	}

	private void OnDisable() {
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}

	public void OnCloseClicked(GameObject go) {
		gameObject.SetActive(false);
	}

	public void SetContent(GachaEventsVO vo) {
		if (vo == null) {
			return;
		}

		ClearEventsList();

		// The label depends only on the array length, so an array holding only nulls shows neither
		// rows nor the label.
		if (vo.events.Length > 0) {
			noRecent.gameObject.SetActive(false);
		} else {
			noRecent.gameObject.SetActive(true);
		}

		foreach (GachaEventVO eventVO in vo.events) {
			if (eventVO != null) {
				GachaEventItem eventItem = UnityEngine.Object.Instantiate(eventItemPrefab) as GachaEventItem;

				// Rows go under the table so Reposition can lay them out, and their local position
				// and scale are reset after the move.
				eventItem.gameObject.transform.parent = table.gameObject.transform;
				eventItem.gameObject.transform.localPosition = new Vector3(0, 0, 0);
				eventItem.gameObject.transform.localScale = new Vector3(1, 1, 1);

				eventItem.SetContent(eventVO);
				eventList.Add(eventItem);
			}
		}
		table.Reposition();
		dragPanel.ResetPosition();
	}

	public void ClearEventsList() {
		table.Reposition();
		dragPanel.ResetPosition();
		foreach (GachaEventItem item in eventList) {
			if (item.gameObject != null) {
				// Deleting the rows immediately, rather than at frame end, keeps them out of the
				// Reposition that SetContent calls afterwards.
				UnityEngine.Object.DestroyImmediate(item.gameObject);
			}
		}
		eventList.Clear();
		dragPanel.ResetPosition();
	}

	private IEnumerator ResetPosition() {
		yield return 2;
		table.Reposition();
		dragPanel.ResetPosition();
	}
}
