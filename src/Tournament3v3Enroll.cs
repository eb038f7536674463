/*
 * Shows the 3v3 enrollment panel. SetContent sets the team name, the enroll button and the texts
 * from the enroll state, and refills a reusable pool of invite rows, one per member. UpdateItem
 * later patches a single visible row by uid. The enroll sub-view collects the name that is sent to
 * TournamentProxy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tournament3v3Enroll : MonoBehaviour {
	public UIImageButton buttonEnroll;
	public UILabel labelEnroll;
	public UILabel labelDesc;

	public GameObject enrollSubview;
	public UIInput inputName;
	public UIDraggablePanel dragPanel;
	public UIGrid grid;
	public Tournament3v3Invite itemPrefab;

	private List<Tournament3v3Invite> itemsList = new List<Tournament3v3Invite>();

	public void SetContent(Tournament3v3EnrollVO vo)
	{
		enrollSubview.SetActive(false);
		this.inputName.text = vo.name;
		// The button is clickable only when enroll is 1; enroll 2 switches both texts to their
		// enrolled variants.
		this.buttonEnroll.isEnabled = vo.enroll == 1;
		this.labelEnroll.text = DataStr.getString(vo.enroll == 2 ? "teamLeague.button.enrolled" : "ga.league.enroll");
		this.labelDesc.text = DataStr.getString(vo.enroll == 2 ? "teamLeague.description.enrolled" : "teamLeague.description.enroll");
		// All rows are hidden first and only the first members.Length are shown again, so a
		// shorter list leaves the surplus hidden; a null members array shows none.
		for (int i = 0; i < itemsList.Count; i++) {
			itemsList[i].gameObject.SetActive(false);
		}
		for (int i = 0; vo.members != null && i < vo.members.Length; i++) {
			Tournament3v3Invite item = null;
			if (i >= itemsList.Count) {
				item = Instantiate(itemPrefab) as Tournament3v3Invite;
				item.transform.parent = grid.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localRotation = Quaternion.identity;
				item.transform.localScale = Vector3.one;
				itemsList.Add(item);
			} else {
				item = itemsList[i];
			}
			item.gameObject.SetActive(true);
			item.SetContent(vo.members[i]);
		}
		grid.repositionNow = true;
		dragPanel.resetPosition = true;
	}

	public void UpdateItem(Tournament3v3MemberVO vo)
	{
		if (vo == null) {
			return;
		}
		for (int i = 0; i < itemsList.Count; i++) {
			// Hidden rows are skipped because they may still hold a member from an earlier list.
			if (itemsList[i].gameObject.activeSelf && itemsList[i].data.uid == vo.uid) {
				itemsList[i].SetContent(vo);
			}
		}
	}

	void OnClickEnroll(GameObject go)
	{
		enrollSubview.SetActive(true);
	}

	void OnClickClose(GameObject go)
	{
		enrollSubview.SetActive(false);
	}

	void OnClickSubEnroll(GameObject go)
	{
		TournamentProxy.Instance.Enroll3v3(inputName.text);
	}
}
