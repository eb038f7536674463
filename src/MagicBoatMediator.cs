/*
 * Mediator for the magic boat module. The open notification asks MagicBoatProxy for server data.
 * The proxy's ok notification carries the cards, which go to the view with the merge callback
 * before the module is pushed. On return to the module the data is fetched again, and the isRetrun
 * flag makes the next switch-in skip the side toolbar and ShowView. The rules notification opens
 * the magic boat help page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrivetorLab.Core;
using PureMVC.Interfaces;

public class MagicBoatMediator : ModuleMediator
{
	public const string NAME = "MagicBoatMediator";
	private bool isRetrun;

	private MagicBoatView view;
	private MagicBoatProxy magicBoatProxy;

	public MagicBoatMediator(MagicBoatView view):base(NAME, view)
	{
		this.view = view;
	}

	/// <summary>
	/// Looks up the proxy on first read and caches it in magicBoatProxy.
	/// </summary>
	public MagicBoatProxy MagicBoatProxy
	{
		get
		{
			if (magicBoatProxy == null)
			{
				magicBoatProxy = ApplicationFacade.Instance.RetrieveProxy("MagicBoatProxy") as MagicBoatProxy;
			}
			return magicBoatProxy;
		}
	}

	public override string GetModuleName ()
	{
		return "module_magicboat";
	}

	public override IList<string> ListNotificationInterests ()
	{
		var noteList = base.ListNotificationInterests();
		noteList.Add("module_magicboat");
		noteList.Add("module_magicboat_ok");
		noteList.Add("moudle_magicboat_rules");
		return noteList;
	}

	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		switch(notification.Name)
		{
		case "module_magicboat":
			view.isMerge = false;
			MagicBoatProxy.GetServerMagicBoatData();
			break;
		case "module_magicboat_ok":
			var cardVOList = notification.Body as DeckItemVO[];
			view.OnCollectionCardEvent = CollectionFuseCards;
			// Reads the magicBoatProxy field directly, which is filled once the MagicBoatProxy
			// property has been read, as in the module_magicboat case.
			view.SetContent(cardVOList, magicBoatProxy.SendServerCardMergeData);
			Push(false);
			break;
		case "moudle_magicboat_rules":
			SendNotification("module_feature_help", HelpPages.HELP_TYPE.MAGICBOAT);
			break;
		}
	}

	public override void OnModuleReturned (string lastModule)
	{
		base.OnModuleReturned (lastModule);
		// Marks the next OnModuleSwitchedIn as a return so it skips the setup.
		isRetrun = true;
		MagicBoatProxy.GetServerMagicBoatData();
	}

	public override void OnModuleSwitchedIn ()
	{
		base.OnModuleSwitchedIn ();
		// Clears the flag, so only the first switch-in after a return is skipped.
		if (isRetrun)
		{
			isRetrun = false;
			return;
		}

		SendNotification("showSideToolBar", "module_magicboat");
		view.ShowView ();
	}

	/// <summary>
	/// Passes the chosen star value from the view to the proxy's fuse-card request.
	/// </summary>
	private void CollectionFuseCards(int star)
	{
		MagicBoatProxy.GetServerGetFuseCard(star);
	}
}
