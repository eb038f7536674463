using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The decompose screen: sacrifice a card for stones and card shards, or extract an evolved card
 * back into its base cards (CardDecomposeView's two tabs; the view sends the actions itself).
 */
public class CardDecomposeMediator : GameModuleMediator
{
	public new const string NAME = "CardDecomposeMediator";

	public CardDecomposeMediator(CardDecomposeView view) : base(NAME, view)
	{
	}

	public CardDecomposeView decomposeView
	{
		get { return ViewComponent as CardDecomposeView; }
	}

	public EvolveProxy evolveProxy
	{
		get { return Facade.RetrieveProxy("EvolveProxy") as EvolveProxy; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_card_decompose;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_card_decompose);
		list.Add("module_card_decompose_reply");
		list.Add("module_card_decompose_result");
		list.Add("module_card_extract_result");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_card_decompose:
				evolveProxy.RequestDecomposeCards();
				break;
			case "module_card_decompose_reply":
				if (!isActive)
				{
					Push(false);
				}
				decomposeView.SetContent(notification.Body as DecomposeCardsVO);
				break;
			case "module_card_decompose_result":
				// the reward count is read from the card's decompose info before OnDecompose clears it
				decomposeView.StartCoroutine("OnRewardAnimationBegin");
				decomposeView.OnDecompose(notification.Body as DecomposeCardResultVO);
				break;
			case "module_card_extract_result":
				decomposeView.OnExtraction(notification.Body as DecomposeCardResultVO);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.SetBackground("bg/bg_deck");
	}
}
