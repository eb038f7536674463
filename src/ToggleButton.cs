/*
 * A UICheckbox with a title label and an integer id. OnActivate raises SelectHandler with the new
 * state, and MarkAsSelect sets isChecked to true.
 */
using UnityEngine;
using System;

public class ToggleButton : UICheckbox
{

	public event EventHandler<SimpleEventArgs> SelectHandler;

	public UILabel l_title;

	public string titleText {
		get { return l_title.text;}
		set { l_title.text = value;}
	}

	protected int _bid;

	public int buttonId {
		get { return _bid;}
		set { _bid = value;}
	}

	public void OnActivate (bool on)
	{
		if (SelectHandler != null) {
			SelectHandler (this, new SimpleEventArgs (on));
		}
	}

	public void MarkAsSelect ()
	{
		isChecked = true;
	}
}
