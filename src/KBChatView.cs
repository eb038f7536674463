using PrivetorLab.Core;
using UnityEngine;

/**
 * The chat bar: the latest chat lines, and a line to type and send.
 */
public class KBChatView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public ChatBarMessagesContainer chatBar;
	/** reads the lines that arrived, while the bar shows */
	public ChatPanelMessagesFeeds feeds;
	public UIInput input;
	public GameObject btn_send;

	void Awake()
	{
		UIEventListener.Get(btn_send).onClick = go => actionHandler.handleAction(ChatConstants.ACTION_SEND_MESSAGE, input.text, this);
	}

	void OnEnable()
	{
		chatBar.becameActive();
	}
}
