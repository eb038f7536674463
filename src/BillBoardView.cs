using System;
using UnityEngine;

/**
 * The billboard (MainContainer.billBoardView): a board of text over the current screen, with a close button.
 */
public class BillBoardView : MonoBehaviour
{
	public UILabel title;
	public UILabel content;
	public UIDraggablePanel dragPanel;
	public GameObject closeButton;

	public Action closeHandler;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick = go => closeHandler();
	}

	public void SetContent(string text)
	{
		title.text = DataStr.getString("billboard.title");
		content.text = text;
		dragPanel.ResetPosition();
	}
}
