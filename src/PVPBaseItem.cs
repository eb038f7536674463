/*
 * Base for list entries. Setting data stores it and calls the virtual updateContents hook, which
 * subclasses override to redraw. callHanderAction passes an action string to the handler that was
 * assigned.
 */
using UnityEngine;
using PrivetorLab.Core;

public class PVPBaseItem : UIDragPanelContents
{

	protected object _data;

	public IActionHandler actionHander;

	public object data {
		get { return this._data;}
		set {
			this._data = value;
			updateContents (this._data);
		}
	}

	virtual protected void updateContents (object _data)
	{
	}

	/// <summary>
	/// A null sender or data falls back to this item and its data. With no handler, the action is
	/// dropped.
	/// </summary>
	public void callHanderAction (string action, object data = null, object sender = null)
	{
		if (sender == null) {
			sender = this;
		}
		if (data == null) {
			data = this.data;
		}
		if (actionHander != null) {
			actionHander.handleAction (action, data, sender);
		}
	}

	public virtual void updateSeconds (long dt)
	{
	}
}
