using UnityEngine;
using PrivetorLab.Core;

/**
 * The new player's daily reward: the day reached, and the draw button while today's reward is not drawn;
 * the buttons send "dr_draw" and "dr_close" to actionHandler.
 */
public class DailyRewardView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public UILabel dayLabel;
	public GameObject drawButton;
	public GameObject drawnMark;
	public GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(drawButton).onClick = delegate(GameObject go) { actionHandler.handleAction("dr_draw", null, this); };
		UIEventListener.Get(closeButton).onClick = delegate(GameObject go) { actionHandler.handleAction("dr_close", null, this); };
	}

	public void SetContent(int curDay, bool drawn)
	{
		dayLabel.text = (curDay + 1).ToString();
		drawButton.SetActive(!drawn);
		drawnMark.SetActive(drawn);
	}
}
