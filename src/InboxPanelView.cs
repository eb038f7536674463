using UnityEngine;

/**
 * The inbox panel; its items report their clicks to the panel's action handler.
 */
public class InboxPanelView : MonoBehaviour
{
	public PrivetorLab.Core.IActionHandler actionHandler;
}
