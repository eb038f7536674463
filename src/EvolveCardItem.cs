/*
 * Wraps a single storage slot that holds the card chosen for evolving. Setting content fills slot
 * 0, and dragging the card out of storage is reported to the action handler as a removal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrivetorLab.Core;
	
public class EvolveCardItem : MonoBehaviour {
	public IActionHandler actionHandler;
	public CardObj cardObj;
	public GameObject go_tip;
	public GameObject go_2x;
	
	
	protected DeckItemVO _data;

	public StorageTable storage;
	
	void Start () {
		// Subscribed in Start, so drag-outs that happen before Start are not reported.
		storage.DragOutHandler += new System.EventHandler<SimpleEventArgs>(OnDragOut);
	}
	
	public DeckItemVO content {
		get { return _data; }
		set
		{
			_data = value;
			// Only slot 0 is used. If the storage has no such slot, the value is still kept in
			// _data.
			StorageItem si = storage.GetSlot(0);
			if (si != null) {
				si.SetContent(_data, null);
			}
		}
	}
	
	public void Refresh() {
		// Re-assigns the stored value so the setter redraws slot 0.
		this.content = _data;
	}

	public void setStatLeft(bool left) {
	}
	
	public void showSelect(bool show) {
		go_tip.SetActive(show);
	}
	
	
	// handle
	public void OnDragOut(object sender, SimpleEventArgs args)
	{
		// The drag payload is a list whose second element is the card. Nothing is sent if that
		// element is not a DeckItemVO or if no handler is set.
		List<object> dataArr = args.data as List<object>;
		var vo = dataArr[1] as DeckItemVO;
		if(vo != null) if(actionHandler != null) actionHandler.handleAction("action_card_click_away_evolve", vo, this);
	}
}
