using UnityEngine;

/**
 * Asks whether to take back all the points spent (reset), OK or cancel.
 */
public class PointDispatchPopUpView : MonoBehaviour
{
	public UIEventListener.VoidDelegate okHandler;
	public UIEventListener.VoidDelegate cancelHandler;

	public GameObject btn_ok;
	public GameObject btn_cancel;

	void Awake()
	{
		UIEventListener.Get(btn_ok).onClick = go => okHandler(go);
		UIEventListener.Get(btn_cancel).onClick = go => cancelHandler(go);
	}
}
