/*
 * Shows a fixed number of replay slots as rows in a draggable panel. Row objects are reused
 * between calls and extra rows are destroyed. Empty slots get placeholder items, and a single
 * selected row decides whether replay and remove are enabled. SetContent must run before
 * UpdateEditMode, UpdateItem or any button handler, because those read mData and mSelect. Buttons
 * forward slot indexes to BattleReplayProxy, and closing sends pending renames to the proxy or
 * else pops the module stack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class BattleReplayView : MonoBehaviour {
	public BattleReplayItem itemPrefab;

	public UIDraggablePanel dragPanel;

	public UIImageButton btnReplay;
	public UIImageButton btnRemove;

	public UILabel labelInfo;

	public GameObject[] norObjs;
	public GameObject[] saveObjs;

	BattleReplayItem mSelect;
	List<BattleReplayItem> mItems = new List<BattleReplayItem>();

	GetBattleReplayListVO mData;

	public void SetContent(GetBattleReplayListVO vo){
		mData = vo;
		UpdateEditMode();

		for (int i = 0; i < vo.maxCount; i++){
			BattleReplayItem item = null;
			if (i < mItems.Count){
				item = mItems[i];
			}else{
				item = Instantiate(itemPrefab) as BattleReplayItem;
				item.transform.parent = dragPanel.transform;
				// Rows are stacked 125 units apart downward, so row i sits at y = -125*i, the same
				// spacing MoveRelative uses.
				item.transform.localPosition = new Vector3(0, -i * 125, 0);
				item.transform.localRotation = Quaternion.identity;
				item.transform.localScale = Vector3.one;
				mItems.Add(item);
			}

			// A slot without a stored replay gets a placeholder carrying only its slot index, so
			// UpdateItem can still find the row by index.
			BattleReplayItemVO v = vo.Get(i);
			if (v == null){
				v = new BattleReplayItemVO();
				v.index = i;
			}
			item.gameObject.SetActive(true);
			item.SetContent(v);
		}

		// Trailing rows beyond maxCount are destroyed from the end; for example, 10 rows and
		// maxCount 8 removes list entries 9 and then 8.
		while (mItems.Count > vo.maxCount){
			Destroy(mItems[mItems.Count - 1].gameObject);
			mItems.RemoveAt(mItems.Count - 1);
		}

		dragPanel.ResetPosition();

		// Shows the filled count over capacity, for example "3/10".
		labelInfo.text = string.Format("{0}/{1}", vo.replays.Count, vo.maxCount);

		// In save mode the focus is the first slot with a null id. In normal mode, or when every
		// slot is filled, the focus stays on row 0.
		int focus = 0;
		if (vo.editMode == BattleReplayEditMode.Save){
			for (int i = 0; i < mItems.Count; i++){
				if (mItems[i].data.id == null){
					focus = i;
					break;
				}
			}
		}
		focus = Mathf.Max(0, Mathf.Min(focus, mItems.Count));
		StartCoroutine(MoveRelative(focus));
		// Selecting the focused row also sets the button states from its id.
		UpdateSelect(mItems[focus]);
	}

	public void UpdateEditMode(){
		for (int i = 0; i < norObjs.Length; i++)
			norObjs[i].SetActive(mData.editMode == BattleReplayEditMode.Normal);

		for (int i = 0; i < saveObjs.Length; i++)
			saveObjs[i].SetActive(mData.editMode == BattleReplayEditMode.Save);
	}

	public void UpdateSelect(BattleReplayItem select){
		mSelect = select;
		// Replay and remove are enabled only when a row is selected and it holds a saved replay,
		// meaning a non-null id.
		btnReplay.isEnabled = mSelect != null && mSelect.data.id != null;
		btnRemove.isEnabled = mSelect != null && mSelect.data.id != null;
		for (int i = 0; i < mItems.Count; i++){
			mItems[i].Select(mItems[i] == mSelect);
		}
	}

	public void UpdateItem(BattleReplayItemVO vo){
		for (int i = 0; i < mItems.Count; i++){
			// Rows are matched by slot index rather than list position, and the matched row
			// becomes the selection.
			if (mItems[i].data.index == vo.index){
				mItems[i].SetContent(vo);
				UpdateSelect(mItems[i]);
				break;
			}
		}

		// The counter reads mData.replays again rather than counting rows.
		labelInfo.text = string.Format("{0}/{1}", mData.replays.Count, mData.maxCount);
	}

	public void UpdateOTA(){
		for (int i = 0; i < mItems.Count; i++){
			mItems[i].UpdateOTA();
		}
	}

	public void ExitAfterSave(){
		// Closing is deferred through FPSDisplay.SetTimeout with 300, so the refreshed row is set
		// before the close path runs.
		FPSDisplay.SetTimeout(300, ()=>{
			OnClickClose(null);
		});
	}
	
	/// <summary>
	/// The panel is reset and moved only after the frame ends, and focus rows 0 to 2 keep the reset
	/// position. For a deeper row the offset is 125*focus, capped at content height minus clip
	/// height and floored at 0. For example, 10 rows, clip height 400 and focus 8 give min(1000,
	/// 850) = 850.
	/// </summary>
	IEnumerator MoveRelative(int focus){
		dragPanel.ResetPosition();
		yield return new WaitForEndOfFrame();
		if (focus > 2){
			float max = 125 * mItems.Count - dragPanel.panel.clipRange.w;
			dragPanel.MoveRelative(new Vector3(0, Mathf.Max(Mathf.Min(125 * focus, max), 0), 0));
		}
	}

	/// <summary>
	/// Collects each row's pending rename keyed by slot index. The module stack is popped here only
	/// when no rename exists; otherwise the proxy Rename call is made instead.
	/// </summary>
	void OnClickClose(GameObject go){
		Dictionary<int, string> d = new Dictionary<int, string>();
		for (int i = 0; i < mItems.Count; i++){
			if (mItems[i].Rename != null){
				d.Add(mItems[i].data.index, mItems[i].Rename);
			}
		}

		if (d.Count > 0){
			(ApplicationFacade.Instance.RetrieveProxy("BattleReplayProxy") as BattleReplayProxy).Rename(d);
		}else{
			ApplicationFacade.Instance.SendNotification("popModuleStack");
		}
	}
	/// <summary>
	/// Replay acts on the selected row's slot index, so it relies on a selection existing.
	/// </summary>
	void OnClickReplay(GameObject go){
		(ApplicationFacade.Instance.RetrieveProxy("BattleReplayProxy") as BattleReplayProxy).Replay(mSelect.data.index);
	}
	/// <summary>
	/// Removal goes through a confirmation dialog, and OnConfirmRemove calls the proxy only when
	/// the answer is ok.
	/// </summary>
	void OnClickRemove(GameObject go){
		ConfirmationVO confirm = new ConfirmationVO(
			DataStr.getString("Playback.Confirm.Delete"), 
			string.Empty, 
			3, 
			new ConfirmationVO.ConfirmCallback(OnConfirmRemove), 
			false
		);
		ApplicationFacade.Instance.SendNotification("showConfirmation", confirm);
	}
	void OnConfirmRemove(bool ok){
		if (ok){
			(ApplicationFacade.Instance.RetrieveProxy("BattleReplayProxy") as BattleReplayProxy).Remove(mSelect.data.index);
		}
	}
	/// <summary>
	/// Saving into a slot that already holds a replay asks for overwrite confirmation, while an
	/// empty slot saves at once.
	/// </summary>
	void OnClickSave(GameObject go){
		if (mSelect.data.id != null){
			ConfirmationVO confirm = new ConfirmationVO(
				DataStr.getString("Playback.Confirm.Overwrite"), 
				string.Empty, 
				3, 
				new ConfirmationVO.ConfirmCallback(OnConfirmSave), 
				false
			);
			ApplicationFacade.Instance.SendNotification("showConfirmation", confirm);
		}else{
			OnConfirmSave(true);
		}
	}
	void OnConfirmSave(bool ok){
		if (ok){
			(ApplicationFacade.Instance.RetrieveProxy("BattleReplayProxy") as BattleReplayProxy).Save(mSelect.data.index);
		}
	}
}
