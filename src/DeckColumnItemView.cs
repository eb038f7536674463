using UnityEngine;

/// <summary>
/// One card slot of a DeckColumnView (the squad view of DeckManagerPanelView): shows a DeckItemVO,
/// the leader mark and the lock of a squad not yet unlocked, and passes its touches to the column.
/// </summary>
public class DeckColumnItemView : UIClicker
{
	public Card card;
	public UISprite border;
	public GameObject leaderMark;
	public GameObject lockMark;

	[HideInInspector]
	public DeckItemVO data;

	private DeckColumnView column;

	private DeckColumnView Column
	{
		get
		{
			if (column == null)
			{
				column = NGUITools.FindInParents<DeckColumnView>(gameObject);
			}
			return column;
		}
	}

	/** the squad this slot belongs to: the position of its column in the table */
	public int index
	{
		get { return Column != null ? Column.currentPosition : -1; }
	}

	public void SetContent(DeckItemVO vo, bool isUnlocked)
	{
		data = vo;
		if (card != null)
		{
			card.gameObject.SetActive(vo != null);
			if (vo != null)
			{
				card.SetContent(vo, null, false, false);
			}
		}
		if (border != null)
		{
			border.spriteName = vo != null ? BorderSpriteName.getSpriteByBorderType1(vo.borderType) : BorderSpriteName.normal1;
		}
		if (lockMark != null)
		{
			lockMark.SetActive(!isUnlocked);
		}
	}

	public void ShowLeader(bool isLeader)
	{
		if (leaderMark != null)
		{
			leaderMark.SetActive(isLeader && data != null);
		}
	}

	/** half transparent while the column is being dragged */
	public void SetAlpha(bool bTransparent)
	{
		if (card != null)
		{
			card.SetAlpha(bTransparent ? 0.5f : 1f);
		}
	}

	public override void OnSingleClick()
	{
		base.OnSingleClick();
		if (Column != null)
		{
			Column.OnOneClick(this);
		}
	}

	public override void OnDbClick()
	{
		base.OnDbClick();
		if (Column != null)
		{
			Column.OnDbClick(this);
		}
	}

	public override void OnLongPressed()
	{
		base.OnLongPressed();
		if (Column != null)
		{
			Column.OnLongPress(true);
		}
	}

	public override void OnLongPressOver()
	{
		base.OnLongPressOver();
		if (Column != null)
		{
			Column.OnLongPress(false);
		}
	}

	public override void OnDragging()
	{
		base.OnDragging();
		if (Column != null)
		{
			Column.OnDraging(mLastDelta);
		}
	}

	public override void OnDragOver()
	{
		base.OnDragOver();
		if (Column != null)
		{
			Column.OnLongPress(false);
			Column.OnDrop();
		}
	}
}
