/*
 * Shows a page of cards that can be handed in for one target id and handles dropping one onto the
 * choice box. SetContent counts the cards whose id matches TargetId, sorts them first and fills
 * the card page. A matching card dropped on the box asks for confirmation; on confirm it marks
 * that card, shows its icon, raises OnSelcetedEvent and lowers the count, raising OnAllCardCapture
 * once the count reaches zero. A non-matching card only shows an error dialog. Both dialogs are
 * created lazily and cached until Release.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class CardsBingoCaptureView : MonoBehaviour
{
	/// <summary>
	/// View表示对应的MainUnit Id.
	/// </summary>
	public int TargetId
	{
		get;
		set;
	}

	public event Action<DeckItemVO> OnSelcetedEvent;
	public event Action<int> OnAllCardCapture;


	[SerializeField]
	private UICardPage cardPagePrefab;
	[SerializeField]
	private OTA_UITexture ota_chooseCard;
	[SerializeField]
	private BoxCollider chooseBox;
	private UIClicker chooseBoxClicker;

	private UICardPage cardPage;
	private ConfirmationVO ErrorCardConfirmation;
	private ConfirmationVO ChooseConfimation;
	private UICardPageItem curChooseItem;

	//right and target card count
	private int legalCount;

	void Awake()
	{
		// The page is created as a child and wired to ClickHandler and DropHandler before any
		// SetContent.
		cardPage = NGUITools.AddChild(gameObject, cardPagePrefab.gameObject).GetComponent<UICardPage>();
		cardPage.InitDragPage();
		cardPage.isShowMarkButton = true;
		cardPage.clickHandler += ClickHandler;
		cardPage.dropHandler += DropHandler;

		chooseBoxClicker = chooseBox.GetComponent<UIClicker>();
	}

	public void SetContent(int targetId, CardsBingoVO.CardsBingoCaptureVO captureVO)
	{
		// Number of cards matching TargetId still to be confirmed, recounted on each SetContent.
		legalCount = 0;
		this.TargetId = targetId;
		//每次都会刷新，当前挑选卡牌，取消之前的挑选状态
		List<UICardPageItemVO> vos = new List<UICardPageItemVO>();
		foreach(DeckItemVO data in captureVO.captureCards)
		{
			if (data.id == TargetId)
			{
				legalCount ++;
			}
			vos.Add(new UICardPageItemVO(data));
		}
		//令合法卡牌排在前面
		vos.Sort(delegate(UICardPageItemVO lhs, UICardPageItemVO rhs)
				 {
					if (lhs.data.id == rhs.data.id)
					{
						return 0;
					}

					// Returns -1 only when lhs matches TargetId and rhs does not, which places
					// matching cards ahead.
					return lhs.data.id == TargetId && rhs.data.id != TargetId  ? -1 : 1;
				 });

		cardPage.SetPageContents(vos, 0, UICardPage.ResetRareType.DontReset);

		// Clears the chosen-card icon, since an earlier choice no longer applies to the new
		// content.
		SetChooseCardIcon(null);
	}

	public void Release()
	{
		ErrorCardConfirmation = ChooseConfimation = null;
	}

	private PageEventHandlerResult DropHandler(UICardPageItem item)
	{
		PageEventHandlerResult result = new PageEventHandlerResult();
		result.errorId = PageEventHandlerResultId.NOTHING;

		// Drops outside the choice box's bounds are ignored and report NOTHING.
		if (!WillCardDragIn(item))
		{
			return result;
		}

		//当前卡牌匹配
		int curSelectedId = item.GetInnerData().id;
		if (TargetId == curSelectedId)
		{
			if (ChooseConfimation == null)
			{
				ChooseConfimation = ConfirmationExtension.GetConfirmationVO("cardBingo.hint.cardChoose", null);
			}

			//confirmation回来才交卡,不然就阶段了
			ChooseConfimation.confirmCallBack = delegate(bool isConfirm) {
				// The callback is reassigned on every drop, so it acts on the latest dropped item;
				// cancelling does nothing.
				if (isConfirm)
				{
					// The previous choice is unmarked first, so only one item stays marked.
					ExchangeCardPageItem(item);
					item.IsMarked = true;
					SetChooseCardIcon(curSelectedId.ToString());

					if (OnSelcetedEvent != null)
					{
						OnSelcetedEvent(item.GetInnerData());
					}

					RemoveLegalCount();
				}
			};

			ConfirmationExtension.ShowConfimView(ChooseConfimation);
		}
		else
		{
			if (ErrorCardConfirmation == null)
			{
				ErrorCardConfirmation = ConfirmationExtension.GetConfirmationVO("error.10935", null);
				ConfirmationExtension.SetButtonStatus(ErrorCardConfirmation,1);
			}

			ConfirmationExtension.ShowConfimView(ErrorCardConfirmation);
		}

		return result;
	}

	private PageEventHandlerResult ClickHandler(UICardPageItem item)
	{
		PageEventHandlerResult result = new PageEventHandlerResult(PageEventHandlerResultId.NOTHING, null);
		if (item != null)
		{
			// Clicking a card only opens the card browser with its data.
			ApplicationFacade.Instance.SendNotification("showCardBrowser",item.GetInnerData());
		}
		return result;
	}

	/// <summary>
	/// 切换当前选择的开始cell上卡牌
	/// </summary>
	/// <returns>返回新选择的CardItem</returns>
	/// <param name="newItem">卡牌Item</param>
	private UICardPageItem ExchangeCardPageItem(UICardPageItem newItem)
	{
		if (curChooseItem != null)
		{
			curChooseItem.IsMarked = false;
		}
		curChooseItem = newItem;
		return curChooseItem;
	}

	/// <summary>
	/// 设置当前主界面选择卡牌icon
	/// </summary>
	/// <param name="cardId">Card identifier.</param>
	private void SetChooseCardIcon(string cardId)
	{
		bool unEnable = string.IsNullOrEmpty(cardId);

		ota_chooseCard.gameObject.SetActive(!unEnable);

		if (unEnable)
		{
			return;
		}

		int version = GDSProxy.Instance.GetOTAResVersion(cardId.ToString(),"0");
		ota_chooseCard.SetCardRes(cardId, Card.CardSizeT.SIZE_126_126, version);
	}

	private void RemoveLegalCount()
	{
		legalCount--;
		// For example, with 2 matching cards the second confirmation brings the count to 0 and
		// raises OnAllCardCapture.
		if (legalCount <= 0 &&  OnAllCardCapture != null)
		{
			OnAllCardCapture(TargetId);
		}
	}

	private bool WillCardDragIn(UIClicker clicker)
	{
		// True when the dragged item overlaps the choice box's bounds.
		return clicker.IsIntersects(chooseBox.bounds);
	}
}
