/*
 * Shows a ranking of players or guilds taken from the assigned avo, plus one row for the viewer's
 * own entry. Awake builds a fixed pool of nMax rows once. setList and setGuildList then fill the
 * first rows from avo and hide the rest, so avo must be assigned before either is called. While
 * the dialog is enabled, chat is hidden and the screen mask is shown, and both are restored when
 * it is disabled.
 */
using UnityEngine;
using PrivetorLab.Core;
using PrideRo;
using System;
using System.Collections.Generic;

public class CastlePVPRankingDialog : MonoBehaviour {
	public PrivetorLab.Core.IActionHandler actionHandler;
	public GameObject go_list;
	public UIDraggablePanel dragPanel;
	public CastlePlayerRankingItem itemPrefab;
	public GameObject go_myself;
	private CastlePlayerRankingItem myself;

	private List<CastlePlayerRankingItem> itemList = new List<CastlePlayerRankingItem>();

	public ArenaRankingListVO avo;
	public int nMax = 100;

	public GameObject go_global;

	void Awake() {
		if (myself == null) {
			myself = UnityEngine.Object.Instantiate(itemPrefab) as CastlePlayerRankingItem;
			myself.transform.parent = go_myself.transform;
			myself.transform.localPosition = new Vector3(5, 0, -1);
			myself.transform.localScale = Vector3.one;
		}
		// Rows are stacked 63 units apart going down, so row index 2 sits at y = -126. Every
		// second row gets a transparent background, which gives alternating stripes.
		for (int i = 0; i < nMax; i++) {
			CastlePlayerRankingItem cpb = UnityEngine.Object.Instantiate(itemPrefab) as CastlePlayerRankingItem;
			cpb.actionHander = actionHandler;
			cpb.transform.parent = go_list.transform;
			cpb.transform.localScale = Vector3.one;
			cpb.transform.localPosition = new Vector3(0, -i * 63, -1);
			itemList.Add(cpb);
			if ((i + 1) % 2 == 0) {
				cpb.bg.alpha = 0;
			}
			cpb.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
	}

	void OnEnable () {
		ApplicationFacade.Instance.SendNotification("show_chat", false);
		MainContainer.ShowScreenMask(true);
	}

	void OnDisable() {
		ApplicationFacade.Instance.SendNotification("show_chat", true);
		MainContainer.ShowScreenMask(false);
	}

	public void setList() {
		if (avo != null)
			avo.mergeSelfData();
		else
			return;
		SetGlobal();
		UITabList.MarkAsSelected(transform, 0);

		int count = avo != null && avo.result != null ? avo.result.Count : 0;
		int finalCount = Mathf.Min(count, this.nMax);
		// Every pooled row is visited. This needs nMax to be unchanged since Awake, because
		// itemList is indexed up to nMax. With 150 results and nMax 100, rows 0-99 are filled;
		// with 30 results, rows 30-99 are hidden. A null entry within range keeps its earlier
		// content but is still shown.
		for (int i = 0; i < this.nMax; i++) {
			if (i < finalCount && avo.result[i] != null) {
				this.itemList[i].SetContent(avo.result[i], avo.scoreId);
			}
			this.itemList[i].gameObject.SetActive(i < finalCount);
		}
		// When avo.self is null, the own-entry row keeps whatever it showed before.
		if (avo.self != null)
			myself.SetContent(avo.self, avo.scoreId);

		dragPanel.ResetPosition();
	}

	public void setGuildList() {
		if (avo != null)
			avo.mergeSelfData();
		else
			return;
		SetGlobal();
		UITabList.MarkAsSelected(transform, 1);

		int count = avo != null && avo.guildresult != null ? avo.guildresult.Count : 0;
		int finalCount = Mathf.Min(count, this.nMax);
		for (int i = 0; i < this.nMax; i++) {
			if (i < finalCount && avo.guildresult[i] != null) {
				this.itemList[i].SetGuildRankContent(avo.guildresult[i], avo.scoreId);
			}
			this.itemList[i].gameObject.SetActive(i < finalCount);
		}

		// Unlike the player list, the own guild row is always refreshed, and a null selfRank shows
		// placeholder dashes.
		myself.SetGuildRankContent(avo.selfRank, avo.scoreId);
		dragPanel.ResetPosition();
	}

	public void onCloseClick() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Enables the tab.
	/// </summary>
	/// <param name="name">Tab name: "solo" for the player tab, any other value for the guild tab.</param>
	public void EnableTab(string name, bool bEnabled = true) {
		int index = name.Equals("solo") ? 0 : 1;
		UITabList.DisableTab(transform, index, !bEnabled);
	}

	public void SetGlobal()
	{
		if(go_global != null)
		{
			// The global marker appears only when avo is set and both hasGuild and isGlobal are
			// true.
			go_global.SetActive(avo != null && avo.hasGuild && avo.isGlobal);
		}
	}
}
