/*
 * Shows the target card marked in a TargetGachaVO. It passes the confirm, clear and close button
 * clicks to actionHandler as "tg_confirm", "tg_clear" and "tg_close", with this view as the
 * sender.
 */
using PrivetorLab.Core;
using UnityEngine;

/// <summary>
/// 定向抽卡界面: 标记一张目标卡, 确认/清除/关闭交给 actionHandler
/// </summary>
public class TargetGachaView : MonoBehaviour
{
	public IActionHandler actionHandler;
	public Card selectedCard;

	private TargetGachaVO vo;

	public void setContent(TargetGachaVO _vo)
	{
		vo = _vo;
		ShowSelectedCard();
	}

	public void ShowSelectedCard()
	{
		// Without a VO or a marked card, the card object is hidden rather than filled.
		bool hasCard = vo != null && vo.targetCardVO != null;
		if (selectedCard != null)
		{
			selectedCard.gameObject.SetActive(hasCard);
			if (hasCard)
			{
				selectedCard.SetContent(vo.targetCardVO);
			}
		}
	}

	public void Reset()
	{
		if (selectedCard != null)
		{
			selectedCard.gameObject.SetActive(false);
		}
	}

	// buttons (UIButtonMessage)
	void OnConfirmClick(GameObject go)
	{
		// Confirm is sent only with a marked card, which goes along as the action's data. Clear
		// and close are sent even when no VO is set.
		if (actionHandler != null && vo != null && vo.targetCardVO != null)
		{
			actionHandler.handleAction("tg_confirm", vo.targetCardVO, this);
		}
	}

	void OnClearClick(GameObject go)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("tg_clear", null, this);
		}
	}

	void OnCloseClick(GameObject go)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("tg_close", null, this);
		}
	}
}
