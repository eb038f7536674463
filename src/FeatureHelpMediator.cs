using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PrivetorLab.Core;

/**
 * A feature's help pages ("module_feature_help" with the feature's HelpPages.HELP_TYPE), shown over the
 * feature's screen by TowerMapHelp. The feature's title is "help.<type>.title" and page n (from 1) reads
 * "help.<type>.desc.n", <type> being the HELP_TYPE's name in lower case; the pages end at the first one
 * that the strings lack.
 */
public class FeatureHelpMediator : Mediator, IActionHandler
{
	public new const string NAME = "FeatureHelpMediator";

	public FeatureHelpMediator(TowerMapHelp view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public TowerMapHelp helpView
	{
		get { return ViewComponent as TowerMapHelp; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NotificationNames.module_feature_help);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NotificationNames.module_feature_help:
				HelpPages pages = GetPages((HelpPages.HELP_TYPE)notification.Body);
				helpView.gameObject.SetActive(true);
				helpView.SetContent(pages);
				break;
		}
	}

	public static HelpPages GetPages(HelpPages.HELP_TYPE type)
	{
		string key = "help." + type.ToString().ToLower();
		HelpPages pages = new HelpPages();
		pages.TitleKey = key + ".title";
		pages.ContentPreKey = key + ".desc";
		while (!DataStr.getString(pages.ContentPreKey + "." + (pages.TotalPages + 1)).StartsWith("@"))
		{
			pages.TotalPages++;
		}
		pages.CurrentPage = 0;
		return pages;
	}

	public void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case TowerMapHelp.AC_CLOSE:
				helpView.gameObject.SetActive(false);
				break;
		}
	}
}
