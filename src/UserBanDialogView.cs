using UnityEngine;

/**
 * The dialog that tells a banned or suspended player why the game cannot go on (MainContainer.userBanDialog).
 */
public class UserBanDialogView : MonoBehaviour
{
	public UILabel desc;
	public GameObject buttonOk;

	public System.Action okHandler;

	void Awake()
	{
		UIEventListener.Get(buttonOk).onClick = go => okHandler();
	}

	public void SetContent(string text)
	{
		desc.text = text;
	}
}
