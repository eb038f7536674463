/*
 * Each cell keeps a UICardPageItemVO and shows its isMarked flag in the checkbox. Writes the code
 * makes to the checkbox are guarded by isSettingMark, so they are not taken as the player's tick.
 * Clicks, drag starts, drops and ticks go to the owning page's handlers, and HandleResult carries
 * out the PageEventHandlerResult each returns. The first telling drag movement picks the gesture's
 * kind: mostly vertical scrolls the page through page.dragPage, otherwise a card drag starts with
 * a ghost on the cursor. OnDragOver ends whichever kind was chosen.
 */
using UnityEngine;
using System;

/// <summary>
/// One card cell of a UICardPage: shows a UICardPageItemVO, asks the page's handlers on click / drag / mark
/// and carries out what they answer (PageEventHandlerResult).
/// Vertical drags scroll the page, horizontal drags pull the card out of the page.
/// </summary>
public class UICardPageItem : UIClicker
{
	public Card card;
	public UICheckbox markCheckbox;
	public GameObject partySymbol;

	/** false keeps vertical drags from scrolling the page (FTE) */
	public bool canDragY = true;

	/** told whenever the marked state changes */
	public Action<bool> OnMarked;
	/// <summary>
	/// Called after every SetMarked with the VO and the checkbox. Unlike OnMarked, SetContent does
	/// not call it.
	/// </summary>
	public Action<UICardPageItemVO, UICheckbox> listenerMarkHandler;

	/** the page this item belongs to, set by UICardPageItemCollect */
	[HideInInspector]
	public UICardPage page;

	/// <summary>
	/// A null VO, or a VO without a DeckItemVO, is an empty cell: SetContent hides it, and click
	/// and drag ignore it.
	/// </summary>
	protected UICardPageItemVO dataVo;
	private bool enablePartySymbol = true;
	private bool isDraggingCard;
	private bool isDraggingPage;
	/// <summary>
	/// True while code writes markCheckbox.isChecked, so OnCheckboxChanged ignores that change.
	/// </summary>
	private bool isSettingMark;

	public bool IsMarked
	{
		get { return dataVo != null && dataVo.isMarked; }
		set { SetMarked(value); }
	}

	public UICardPageItemVO GetData()
	{
		return dataVo;
	}

	public DeckItemVO GetInnerData()
	{
		return dataVo == null ? null : dataVo.data;
	}

	public virtual void SetContent(UICardPageItemVO vo, bool needSetCard)
	{
		dataVo = vo;
		DeckItemVO data = GetInnerData();
		gameObject.SetActive(data != null);
		if (card != null && needSetCard)
		{
			card.SetContent(data, null, false, false);
			card.SetAlpha(1f);
		}
		if (markCheckbox != null)
		{
			markCheckbox.gameObject.SetActive(data != null && page != null && page.isShowMarkButton);
			isSettingMark = true;
			markCheckbox.isChecked = IsMarked;
			isSettingMark = false;
			// Attached only when none is set, so a callback assigned elsewhere is kept.
			if (markCheckbox.onStateChange == null)
			{
				markCheckbox.onStateChange = OnCheckboxChanged;
			}
		}
		UpdatePartySymbol();
		// Listeners hear the mark state on every content change, even when it stayed the same.
		if (OnMarked != null)
		{
			OnMarked(IsMarked);
		}
	}

	public void setEnablePartySymbol(bool enable)
	{
		enablePartySymbol = enable;
		UpdatePartySymbol();
	}

	private void UpdatePartySymbol()
	{
		if (partySymbol != null)
		{
			DeckItemVO data = GetInnerData();
			partySymbol.SetActive(enablePartySymbol && data != null && data.IsParted);
		}
	}

	private void SetMarked(bool marked)
	{
		if (dataVo == null)
		{
			return;
		}
		dataVo.isMarked = marked;
		if (markCheckbox != null && markCheckbox.isChecked != marked)
		{
			isSettingMark = true;
			markCheckbox.isChecked = marked;
			isSettingMark = false;
		}
		if (OnMarked != null)
		{
			OnMarked(marked);
		}
		if (listenerMarkHandler != null)
		{
			listenerMarkHandler(dataVo, markCheckbox);
		}
	}

	// the player ticked / unticked the mark box: ask the page, undo it when refused
	private void OnCheckboxChanged(bool state)
	{
		// Skips guarded writes and ticks that equal the stored state, so the same mark is not
		// applied twice.
		if (isSettingMark || dataVo == null || state == dataVo.isMarked)
		{
			return;
		}
		bool accepted = true;
		if (page != null && page.markCardHandler != null)
		{
			// Only a MARK answer accepts the tick; any other errorId refuses it. With no page
			// handler, the tick is accepted.
			accepted = page.markCardHandler(this, state).errorId == PageEventHandlerResultId.MARK;
		}
		if (!accepted)
		{
			isSettingMark = true;
			// Puts the box back to the stored state, guarded so this revert does not come back in
			// here.
			markCheckbox.isChecked = dataVo.isMarked;
			isSettingMark = false;
			return;
		}
		SetMarked(state);
		if (page != null && page.markCardNatification != null)
		{
			page.markCardNatification(this, state);
		}
	}

	public override void OnSingleClick()
	{
		base.OnSingleClick();
		// Empty cells, cells without a page, and pages with click and drag off ignore clicks.
		if (page == null || GetInnerData() == null || !page.enableClickAndDrag)
		{
			return;
		}
		if (page.clickHandler == null)
		{
			ApplicationFacade.Instance.SendNotification("showCardBrowser", GetInnerData());
			return;
		}
		HandleResult(page.clickHandler(this));
	}

	public override void OnDragging()
	{
		base.OnDragging();
		if (page == null || GetInnerData() == null)
		{
			return;
		}
		// Until a kind is chosen, each frame compares the offset. For example, (3, 10) scrolls the
		// page, while (10, 3) or a tie (5, 5) starts a card drag if the page allows it. A vertical
		// move refused by canDragY leaves both flags false, so later frames test again.
		if (!isDraggingCard && !isDraggingPage)
		{
			if (Mathf.Abs(mOffset.y) > Mathf.Abs(mOffset.x))
			{
				isDraggingPage = canDragY && page.CanDragY;
			}
			else if (page.CanDragX && page.enableClickAndDrag)
			{
				StartCardDrag();
			}
		}
		if (isDraggingPage && page.dragPage != null)
		{
			page.dragPage.OnDragging(mOffset);
		}
	}

	public override void OnDragOver()
	{
		base.OnDragOver();
		// A page drag ends by handing the final offset to dragPage, and no drop handler runs.
		if (isDraggingPage)
		{
			isDraggingPage = false;
			if (page != null && page.dragPage != null)
			{
				page.dragPage.OnDraggOver(mOffset);
			}
			return;
		}
		if (!isDraggingCard)
		{
			return;
		}
		isDraggingCard = false;
		// Undoes what StartCardDrag set up (the cursor ghost, the dimmed card and the page's
		// dragging item) before the drop handler runs.
		KbUICursor.ClearCursor();
		if (card != null)
		{
			card.SetAlpha(1f);
		}
		page.CurDraggingItem = null;
		if (page.dropHandler != null)
		{
			HandleResult(page.dropHandler(this));
		}
	}

	// a ghost of the card follows the cursor while the card itself fades
	private void StartCardDrag()
	{
		isDraggingCard = true;
		page.CurDraggingItem = this;
		// Clones the whole cell as the cursor image. The clone's UICardPageItem component is
		// disabled and then removed, so only its GameObject and visuals follow the cursor.
		UICardPageItem ghost = Instantiate(this) as UICardPageItem;
		ghost.enabled = false;
		KbUICursor.SetCursor(ghost.gameObject);
		if (ghost.card != null)
		{
			ghost.card.SetContent(GetInnerData(), null, false, false);
		}
		DestroyImmediate(ghost);
		if (card != null)
		{
			card.SetAlpha(0.4f);
		}
		if (page.dragStartHandler != null)
		{
			HandleResult(page.dragStartHandler(this));
		}
	}

	private void HandleResult(PageEventHandlerResult result)
	{
		// The handler's payload, or null without arguments; each case casts it to what it expects.
		object arg = result.arguments == null ? null : result.arguments.data;
		switch (result.errorId)
		{
			case PageEventHandlerResultId.SHOWINFO:
				ApplicationFacade.Instance.SendNotification("showCardBrowser", GetInnerData());
				break;

			case PageEventHandlerResultId.MARK:
				// A MARK answer without a bool payload marks the card.
				bool marked = arg is bool ? (bool)arg : true;
				SetMarked(marked);
				if (page.markCardNatification != null)
				{
					page.markCardNatification(this, marked);
				}
				break;

			case PageEventHandlerResultId.ERROR:
				if (arg is ECardPageErrorType)
				{
					new ConfirmationVO(UICardPage.GetErrorStr((ECardPageErrorType)arg), string.Empty, ConfirmationVO.BUTTON_OK, null).ShowConfimView();
				}
				break;

			case PageEventHandlerResultId.REPLACE:
				// With a DeckItemVO payload, a new VO replaces this one; without one, the cell is
				// deleted.
				DeckItemVO replaced = arg as DeckItemVO;
				if (replaced != null)
				{
					page.ReplaceItem(dataVo, new UICardPageItemVO(replaced));
				}
				else
				{
					page.DeleteItem(dataVo);
				}
				break;

			case PageEventHandlerResultId.DELETE:
				// The int payload goes to DeleteItem, or 0 when there is none.
				page.DeleteItem(dataVo, arg is int ? (int)arg : 0);
				break;

			case PageEventHandlerResultId.DELETE_CALM:
				page.DeleteItem(dataVo);
				break;
		}
	}
}
