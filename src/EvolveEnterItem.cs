/*
 * A menu entry with a title and a description that forwards its configured action string to the
 * handler when clicked.
 */
using UnityEngine;

[AddComponentMenu("CardGame/Evolve/Item/EvolveEnterItem")]
public class EvolveEnterItem : MonoBehaviour {
	public string buttonAction;
	public PrivetorLab.Core.IActionHandler actionHandler;
	public UILabel l_title;
	public UILabel l_desc;
	
	public void onClick () {
		if (actionHandler != null) {
			// No data is passed, so the action string alone identifies the entry. Clicks are
			// ignored while no handler is set.
			actionHandler.handleAction(buttonAction, null, this);
		}
	}
	
	public string title {
		set {
			l_title.text = value;
		}
	}
	
	public string desc {
		set {
			l_desc.text = value;
		}
	}
}
