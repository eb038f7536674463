/*
 * SetContent stores the items and activates the panel, and CloseView deactivates it. A confirm
 * click is forwarded to ConfirmHandler.
 */
using System;
using CommonlyVO;
using UnityEngine;

/// <summary>
/// 奖励汇总列表面板: 显示合并后的奖励, 确认按钮交给 ConfirmHandler
/// </summary>
public class TotalListView : MonoBehaviour
{
	public Action ConfirmHandler;

	private BaseItemVO[] m_items;

	public void SetContent(BaseItemVO[] _items)
	{
		m_items = _items;
		gameObject.SetActive(true);
	}

	public void CloseView()
	{
		gameObject.SetActive(false);
	}

	// 确认按钮 (UIButtonMessage)
	void OnClickConfirm(GameObject _go)
	{
		// With no handler set, the confirm click does nothing.
		if (ConfirmHandler != null)
		{
			ConfirmHandler();
		}
	}
}
