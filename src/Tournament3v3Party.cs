/*
 * Shows the 3v3 party. SetContent fills the deck slots and the squad list from the party data and
 * reselects its editIndex. Clicks from either component go through OnSelect, which moves the edit
 * index or warns when the chosen squad is locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tournament3v3Party : MonoBehaviour {
	public DeckTableView deckTable;
	public SquadList squadList;

	private Tournament3v3PartyVO data;

	// Use this for initialization
	void Start () {
		deckTable.clickHandler += ColumnClickHandler;
		squadList.editHandler += EditHandler;
	}

	public void SetContent(Tournament3v3PartyVO vo)
	{
		this.data = vo;
		List<DeckColumnItemView> slots = deckTable.GetSlots();
		for (int i = 0; i < slots.Count; i++) {
			// Slots past the party array are cleared, and so are all slots when party is null;
			// slot 0 is always marked leader.
			slots[i].SetContent(vo.party != null && i < vo.party.Length ? vo.party[i] : null, true);
			slots[i].ShowLeader(i == 0);
		}

		squadList.SetContent(vo);
		OnSelect(vo.editIndex);
	}

	void ColumnClickHandler(object sender, SimpleEventArgs args)
	{
		DeckColumnItemView itemView = args.data as DeckColumnItemView;
		if (itemView.data != null) {
			ApplicationFacade.Instance.SendNotification("showCardBrowser", itemView.data);
		} else if (data.canEdit) {
			OnSelect(itemView.index);
		}
	}

	void EditHandler(object sender, SimpleEventArgs args)
	{
		if (data.canEdit) {
			OnSelect((int)args.data);
		}
	}

	void OnSelect(int index)
	{
		// Missing locked or states entries count as unlocked and state 0. A locked squad with
		// state 0 or 1 shows the matching warning, and any other state does nothing.
		bool locked = data.locked != null && index < data.locked.Length ? data.locked[index] : false;
		int state = data.states != null && index < data.states.Length ? data.states[index] : 0;
		if (!locked) {
			data.editIndex = index;
			squadList.SetHighlight(index);
		} else if (state == 0) {
			ConfirmationVO mVo = new ConfirmationVO(DataStr.getString("error.10920"), null, 1, null);
			ApplicationFacade.Instance.SendNotification("showWarning", mVo);
		} else if (state == 1) {
			ConfirmationVO mVo = new ConfirmationVO(DataStr.getString("error.10905"), null, 1, null);
			ApplicationFacade.Instance.SendNotification("showWarning", mVo);
		}
	}
}
