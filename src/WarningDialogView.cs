/*
 * Shows a confirmation message. SetContent copies a ConfirmationVO's texts into the labels and
 * picks which buttons show. Clicking OK or cancel raises okHandler or cancelHandler, with this
 * view as sender.
 */
using System;
using UnityEngine;

/**
 * The warning dialog (MainContainer.warningDialogPanel): a message with OK and, where asked, cancel.
 */
public class WarningDialogView : MonoBehaviour
{
	public UILabel title;
	public UILabel desc;
	public GameObject buttonOk;
	public GameObject buttonCancel;
	public UILabel okLabel;
	public UILabel cancelLabel;

	public event EventHandler<EventArgs> okHandler;
	public event EventHandler<EventArgs> cancelHandler;

	void Awake()
	{
		UIEventListener.Get(buttonOk).onClick = OnClickOK;
		UIEventListener.Get(buttonCancel).onClick = OnClickCancel;
	}

	public void SetContent(ConfirmationVO data)
	{
		title.text = data.title;
		desc.text = data.description;
		okLabel.text = data.okKey;
		cancelLabel.text = data.cancelKey;
		// Each button shows only when its bit is set in buttonFlag, so a flag holding only
		// BUTTON_OK hides cancel.
		buttonOk.SetActive((data.buttonFlag & ConfirmationVO.BUTTON_OK) != 0);
		buttonCancel.SetActive((data.buttonFlag & ConfirmationVO.BUTTON_CANCEL) != 0);
	}

	void OnClickOK(GameObject go)
	{
		okHandler(this, EventArgs.Empty);
	}

	void OnClickCancel(GameObject go)
	{
		cancelHandler(this, EventArgs.Empty);
	}
}
