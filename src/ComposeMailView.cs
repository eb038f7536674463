using PrivetorLab.Core;
using UnityEngine;

/**
 * Writing a mail: to whom, its title and its text; send or close.
 */
public class ComposeMailView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public UIInput in_name;
	public UIInput in_title;
	public UIInput in_body;
	public GameObject btn_send;
	public GameObject btn_close;

	void Awake()
	{
		UIEventListener.Get(btn_send).onClick = go => actionHandler.handleAction("ac_mail_send", null, this);
		UIEventListener.Get(btn_close).onClick = go => actionHandler.handleAction("ac_mail_close", null, this);
	}

	public void SetContent(MailItemVO vo)
	{
		in_name.text = vo.sendToName;
		in_title.text = vo.title;
		in_body.text = vo.body;
	}
}
