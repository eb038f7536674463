/*
 * Runs the embed-result screen as a game module. When a notification named after the module
 * arrives, it hands the card in the body to the view and then calls Push. Switching the module in
 * sets the deck background.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrivetorLab.Core;

public class EmbedResultMediator : GameModuleMediator
{
	public new const string NAME = "EmbedResultMediator";

	public EmbedResultView mInnerView;
	
	public EmbedResultMediator(EmbedResultView view) : base(NAME, view)
	{
		mInnerView = view;
	}
	
	public override string GetModuleName()
	{
		return "module_embed_result";
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.SetBackground("bg/bg_deck");
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
	}

	public override IList<string> ListNotificationInterests()
	{
		var arr = base.ListNotificationInterests();
		arr.Add("module_embed_result");
		return arr;
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name) {
		case "module_embed_result":
			// The body is cast with "as", so a body that is not a DeckItemVO reaches SetContent as
			// null.
			mInnerView.SetContent(notification.Body as DeckItemVO);
			
			// Push(false) is called only after the view already holds the new card.
			Push(false);
			break;
		}
	}
}
