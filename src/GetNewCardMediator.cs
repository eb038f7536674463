/*
 * Reveals new cards one at a time from a queue. The notification copies the cards into cardList,
 * pushes the module if it is inactive and shows the first card. Each click on the view either
 * drops the head and spins out the next card, or, on the last card, pops the module and sends the
 * FTE messages. The view's chest-open and card-out events only play sounds. The head of cardList
 * is always the card on screen.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * Shows the cards just got (battle drops, purchases, events) coming out of a chest one by one.
 * Body of "module_get_new_card": DeckItemVO[].
 */
public class GetNewCardMediator : ModuleMediator
{
	public new const string NAME = "GetNewCardMediator";

	private List<DeckItemVO> cardList = new List<DeckItemVO>();

	public GetNewCardMediator(GetNewCardView view) : base(NAME, view)
	{
		// The view raises these events; the mediator subscribes once, when it is built.
		view.onClick += OnClick;
		view.onChestOpen += OnChestOpen;
		view.onCardOut += OnCardOut;
	}

	public GetNewCardView getNewCardView
	{
		get { return ViewComponent as GetNewCardView; }
	}

	public override string GetModuleName()
	{
		return "module_get_new_card";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_get_new_card");
		return list;
	}

	public override void OnModuleSwitchedIn()
	{
		// The side bar is hidden and the background cleared while the cards are revealed.
		MainContainer.HideSideBar(true);
		MainContainer.SetBackground(string.Empty);
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		if (notification.Name != "module_get_new_card")
		{
			return;
		}
		DeckItemVO[] cards = notification.Body as DeckItemVO[];
		// A copy, so removals below leave the sender's array untouched; a null or empty body shows
		// nothing and pushes nothing.
		cardList = cards != null ? new List<DeckItemVO>(cards) : new List<DeckItemVO>();
		if (cardList.Count > 0)
		{
			if (!isActive)
			{
				Push(false);
			}
			getNewCardView.SetContent(cardList[0]);
		}
	}

	/** the next card comes out of the chest; false when none is left */
	private bool ShowNextAnimation()
	{
		// Count above 1, because the last card stays on screen until the next click. For example,
		// with three cards, two clicks show the second and third, and the third click closes the
		// module.
		if (cardList.Count > 1)
		{
			cardList.RemoveAt(0);
			getNewCardView.SetContent(cardList[0]);
			getNewCardView.SpinOutCard();
			SendNotification(FTEEventID.FTE_COMMAND_MSG, "fte_command_get_new_card");
			return true;
		}
		return false;
	}

	private void OnClick()
	{
		if (!ShowNextAnimation())
		{
			Pop(true);
			SendNotification(FTEEventID.FTE_COMMAND_MSG, FTEActionID.SHOW_CARD_DETAIL);
			SendNotification(FTEEventID.FTE_COMMAND_MSG, FTEActionID.GET_CARD_CLOSE);
			MainContainer.DisableTouchForAWhile(0.5f);
		}
	}

	private void OnChestOpen()
	{
		SoundHelper.PlaySFX("SFX/Summon/ChestOpen");
	}

	private void OnCardOut()
	{
		SoundHelper.PlaySFX("SFX/Summon/Reveal");
	}
}
