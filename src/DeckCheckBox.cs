using UnityEngine;
using System;

/// <summary>
/// A squad tab of the deck editor: clicking an unlocked tab raises ClickHandler with the squad index.
/// </summary>
public class DeckCheckBox : MonoBehaviour
{
	/** the squad this tab opens */
	public int index;
	public GameObject lockIcon;

	public event EventHandler<SimpleEventArgs> ClickHandler;

	private bool isLocked;

	/** locked[i]: squad i is not unlocked yet */
	public void show(bool[] locked)
	{
		isLocked = locked != null && index < locked.Length && locked[index];
		if (lockIcon != null)
		{
			lockIcon.SetActive(isLocked);
		}
	}

	void OnClick()
	{
		if (!isLocked && ClickHandler != null)
		{
			ClickHandler(this, new SimpleEventArgs(index));
		}
	}
}
