using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The game's help by topic, opened by "module_help" (the side bar's help button, module key module_help).
 * Topic n (from 1) is titled "help.topic.n.title" and reads "help.topic.n.desc"; the topics end at the first
 * title that the strings lack.
 */
public class HelpMediator : GameModuleMediator
{
	public new const string NAME = "HelpMediator";

	private List<string> titles = new List<string>();

	public HelpMediator(HelpView view) : base(NAME, view)
	{
		view.topicHandler = ShowTopic;
	}

	public HelpView helpView
	{
		get { return ViewComponent as HelpView; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_help;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_help);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_help:
				Push(false);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
		titles.Clear();
		for (int n = 1; !DataStr.getString("help.topic." + n + ".title").StartsWith("@"); n++)
		{
			titles.Add(DataStr.getString("help.topic." + n + ".title"));
		}
		helpView.SetTopics(titles.ToArray());
		if (titles.Count > 0)
		{
			ShowTopic(0);
		}
	}

	void ShowTopic(int index)
	{
		helpView.SetContent(titles[index], DataStr.getString("help.topic." + (index + 1) + ".desc"));
	}
}
