using System;
using UnityEngine;

/**
 * The game's help (MainContainer.helpView): topics in a side list (HelpSideList), the chosen topic's title
 * and text beside it (HelpSideContent).
 */
public class HelpView : MonoBehaviour
{
	public HelpSideList sideList;
	/** one topic's button in the side list, with its label */
	public GameObject itemPrefab;
	public HelpSideContent sideContent;
	public UILabel title;
	public UILabel content;
	public UIDraggablePanel contentPanel;

	/** a topic was tapped: its index */
	public Action<int> topicHandler;

	public void SetTopics(string[] titles)
	{
		sideList.RemoveAll();
		for (int i = 0; i < titles.Length; i++)
		{
			int index = i;
			GameObject item = NGUITools.AddChild(sideList.gameObject, itemPrefab);
			item.name = "topic" + (i + 1);
			item.GetComponent<UILabel>().text = titles[i];
			UIEventListener.Get(item).onClick = go => topicHandler(index);
			sideList.AddItem(item);
		}
	}

	public void SetContent(string topicTitle, string text)
	{
		title.text = topicTitle;
		content.text = text;
		contentPanel.ResetPosition();
	}
}
