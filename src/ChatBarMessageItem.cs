/*
 * Shows one chat line as sender name and text plus a short time. When the scaled width passes
 * DOT_FONT_WIDTH, the text is cut down and ends with an ellipsis. Setting Message redraws at once.
 * OnEnable redraws again, because drawing is skipped while the label is inactive.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ChatBarMessageItem : UIPanel
{
	public UILabel Label;
	public UILabel lTime;
	private ChatMessageVO message;
	private GameObject go_Label;
	public int DOT_FONT_WIDTH = 500;
	
	void Awake ()
	{
		go_Label = Label.gameObject;
	}

	public ChatMessageVO Message
	{
		get { return message; }
		set
		{
			message = value;
			UpdateLabel();
		}
	}

	void OnEnable()
	{
		updateMessage();
	}

	public void updateMessage()
	{
		if (message != null)
		{
			UpdateLabel();
		}
	}

	private void UpdateLabel()
	{
		string messageText = message.sender.name + " : " + message.Text;

		if (Label == null || go_Label == null || !go_Label.activeInHierarchy)
		{
			return;
		}
		lTime.text = message.Time.ToShortTimeString();
		Label.text = messageText;
		int start = 0;
		int end = messageText.Length;
		int middle;

		string toDot = String.Empty;
		float localScal_x = Label.transform.localScale.x;
		Vector2 scaleSize = Label.relativeSize * localScal_x;
		if (scaleSize.x > DOT_FONT_WIDTH)
		{
			// This is a binary search on prefix length. Each pass renders a prefix: if it is wider
			// than the limit, end moves down; otherwise start moves up.
			while (start <= end)
			{
				middle = (start + end) / 2;
				toDot = messageText.Substring(0, middle );
				Label.text = toDot;
				scaleSize = Label.relativeSize * localScal_x;
				if (scaleSize.x > DOT_FONT_WIDTH)
					end = middle - 1;
				else
					start = middle + 1;	
			}

			Label.text = toDot + "... ";
		}
		else
		{
			Label.text = messageText;
		}
	}
}
