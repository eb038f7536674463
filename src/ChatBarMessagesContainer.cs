/*
 * Keeps the chat bar's newest messages, at most MAX_NUM_MESSAGES, as template clones stacked
 * downward in a container. PushMessage clones the template, drops the oldest entry from the list
 * and lays items out again; layout destroys container children that are no longer listed.
 * cacheMessage does not create items: it shifts messages up through the existing ones and puts the
 * new one last.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatBarMessagesContainer : UIPanel
{
	public const float MESSAGE_ITEM_SPACING = 30;
	private const int MAX_NUM_MESSAGES = 2;

	public GameObject MessageItemsContainer;
	public ChatBarMessageItem MessageItemTemplate;
	public GameObject background;
	private List<ChatBarMessageItem> messageItems = new List<ChatBarMessageItem>(MAX_NUM_MESSAGES);

	void Start()
	{
	
	}

	public void PushMessage(ChatMessageVO message)
	{		
		ChatBarMessageItem item = Object.Instantiate(MessageItemTemplate) as ChatBarMessageItem;
		messageItems.Add(item);
        // With a limit of 2, a third push removes index 0 from the list, and its object is
        // destroyed during the layout pass below.
        if  (messageItems.Count > MAX_NUM_MESSAGES) 
		{
			messageItems.RemoveAt(0);
		}
		Transform itemParent = item.transform;
		itemParent.parent = MessageItemsContainer.transform;
		itemParent.localScale = Vector3.one;
		item.Message = message;
		UpdateMessageItemsLayout();
	}

	public void becameActive()
	{
		for (int i = 0, count = messageItems.Count; i < count; i++)
		{
			ChatBarMessageItem item = messageItems[i];
			item.updateMessage();
		}
	}

	public void cacheMessage(ChatMessageVO message) 
	{
		for (int i = 0, count = messageItems.Count; i < count; i++)
		{
			ChatBarMessageItem item = messageItems[i];
			if (i < count - 1)
			{
				item.Message = messageItems[i+1].Message;
			}
			else 
			{
				item.Message = message;
			}

		}
	}

	private void UpdateMessageItemsLayout()
	{
		foreach (Transform child in MessageItemsContainer.transform)
		{
			if (!messageItems.Contains(child.GetComponent<ChatBarMessageItem>()))
			{
				Destroy(child.gameObject);
			}
		}
		
		for (int i = 0; i < messageItems.Count; i++)
		{
			// Each item sits MESSAGE_ITEM_SPACING lower than the one before, so index 1 lands at y
			// = -30.
			messageItems[i].transform.localPosition = new Vector3(0, i*-MESSAGE_ITEM_SPACING, 0);
		}
	}
}
