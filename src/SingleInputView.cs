/*
 * Fills the one-line input dialog from a ConfirmationVO, clearing the input each time, and raises
 * okHandler or cancelHandler when its buttons are clicked.
 */
using System;
using UnityEngine;

/**
 * The one-line input dialog (MainContainer.singleInputPanel): a title, a hint, the input, OK and cancel.
 */
public class SingleInputView : MonoBehaviour
{
	public UILabel title;
	public UILabel desc;
	public UIInput input;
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
		input.text = string.Empty;
		// Cancel shows only when buttonFlag has the BUTTON_CANCEL bit; the OK button is left as it
		// is.
		buttonCancel.SetActive((data.buttonFlag & ConfirmationVO.BUTTON_CANCEL) != 0);
	}

	void OnClickOK(GameObject go)
	{
		// Expects a subscriber on okHandler; the dialog passes itself as sender, so the handler
		// can read input.text.
		okHandler(this, EventArgs.Empty);
	}

	void OnClickCancel(GameObject go)
	{
		cancelHandler(this, EventArgs.Empty);
	}
}
