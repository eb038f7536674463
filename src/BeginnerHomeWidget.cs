/*
 * Reports a click to the assigned action handler as ITEM_CLICK, passing itself as the source, and
 * ignores the click when no handler is set.
 */
using PrivetorLab.Core;
using PrideRo;
using UnityEngine;

public class BeginnerHomeWidget : MonoBehaviour {
	public const string ITEM_CLICK = "item_click";
	public IActionHandler actionHandler;

	public UILabel l_time;

	public void onClick()
	{
		if (null != actionHandler) {
			actionHandler.handleAction (ITEM_CLICK, null, this);
		}
	}

}
