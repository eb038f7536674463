using System;
using UnityEngine;

/// <summary>
/// An NPC's line in a quest map: the speaker's head and the text of the talk. A tap (on the ok button, or on the
/// dialog when it has none) hands true to eventHandler.
/// </summary>
public class NpcDialogView : MonoBehaviour
{
	public Card headIcon;
	public UILabel msgContent;
	public GameObject okButton;

	public Action<bool> eventHandler;

	void Awake()
	{
		UIEventListener.Get(okButton != null ? okButton : gameObject).onClick = OnOk;
	}

	public void SetContent(TalkVO talk)
	{
		if (msgContent != null)
		{
			msgContent.text = DataStr.getString(talk.stringId);
		}
		if (headIcon != null)
		{
			headIcon.gameObject.SetActive(talk.who != null);
			if (talk.who != null)
			{
				headIcon.setSmallCardId(talk.who.imgID, false, talk.who.isFoil);
			}
		}
	}

	void OnOk(GameObject go)
	{
		if (eventHandler != null)
		{
			eventHandler(true);
		}
	}
}
