using PrivetorLab.Core;
using UnityEngine;

/**
 * Spending the attribute points on stamina (AP) and mana (BP): the points left, what each gets, and save
 * or reset.
 */
public class PointDispatchView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public UILabel lb_points;
	public UILabel lb_ap;
	public UILabel lb_bp;
	public GameObject btn_ap_add;
	public GameObject btn_ap_sub;
	public GameObject btn_bp_add;
	public GameObject btn_bp_sub;
	public GameObject btn_save;
	/** shown once the reset is unlocked */
	public GameObject btn_reset;

	void Awake()
	{
		UIEventListener.Get(btn_ap_add).onClick = go => actionHandler.handleAction("ac_point_ap", 1, this);
		UIEventListener.Get(btn_ap_sub).onClick = go => actionHandler.handleAction("ac_point_ap", -1, this);
		UIEventListener.Get(btn_bp_add).onClick = go => actionHandler.handleAction("ac_point_bp", 1, this);
		UIEventListener.Get(btn_bp_sub).onClick = go => actionHandler.handleAction("ac_point_bp", -1, this);
		UIEventListener.Get(btn_save).onClick = go => actionHandler.handleAction("ac_point_save", null, this);
		UIEventListener.Get(btn_reset).onClick = go => actionHandler.handleAction("ac_point_reset", null, this);
	}

	/** ap, bp: the points put on each, not yet saved */
	public void SetContent(PlayerInfo info, int ap, int bp)
	{
		lb_points.text = (info.points - ap - bp).ToString();
		lb_ap.text = info.maxAP + (ap > 0 ? " +" + ap : string.Empty);
		lb_bp.text = info.maxBP + (bp > 0 ? " +" + bp : string.Empty);
		btn_reset.SetActive(PlayerInfoProxy.IsResetPointFunctionUnlock());
	}
}
