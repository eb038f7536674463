using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One card of a CardPicker list. Clicking it, and dragging it sideways out of the list, are reported
/// through the picker's singleClickHandler / dragStartHandler / dragDropHandler (args: this item;
/// for the drag handlers a List&lt;object&gt; holding this item). Vertical drags are left to the list's scrolling.
/// </summary>
public class CardListItem : UIClicker
{
	public Card card;
	public UISprite border;

	[HideInInspector]
	public DeckItemVO data;
	[HideInInspector]
	public CardPicker picker;

	private bool isDraggingCard;

	public void SetContent(DeckItemVO vo)
	{
		data = vo;
		if (card != null)
		{
			card.SetContent(vo, null, false, false);
			card.SetAlpha(1f);
		}
		if (border != null && vo != null)
		{
			border.spriteName = BorderSpriteName.getSpriteByBorderType1(vo.borderType);
		}
	}

	public override void OnSingleClick()
	{
		base.OnSingleClick();
		if (picker != null && data != null)
		{
			picker.OnItemClicked(this);
		}
	}

	public override void OnDragging()
	{
		base.OnDragging();
		if (isDraggingCard || picker == null || data == null || Mathf.Abs(mOffset.x) <= Mathf.Abs(mOffset.y))
		{
			return;
		}
		isDraggingCard = true;
		CardListItem ghost = Instantiate(this) as CardListItem;
		ghost.enabled = false;
		KbUICursor.SetCursor(ghost.gameObject);
		DestroyImmediate(ghost);
		if (card != null)
		{
			card.SetAlpha(0.4f);
		}
		picker.OnItemDragStart(this);
	}

	public override void OnDragOver()
	{
		base.OnDragOver();
		if (!isDraggingCard)
		{
			return;
		}
		isDraggingCard = false;
		KbUICursor.ClearCursor();
		if (card != null)
		{
			card.SetAlpha(1f);
		}
		picker.OnItemDropped(this);
	}
}
