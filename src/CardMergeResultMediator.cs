using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * Shows the result of a card merge (enhance): the card's level, HP and ATK before and after.
 */
public class CardMergeResultMediator : ModuleMediator
{
	public new const string NAME = "CardMergeResultMediator";

	/** the card of the merge animation, set by MergePanelMediator before the merge is sent */
	public static DeckItemVO animCard;

	public CardMergeResultMediator(CardMergeResultView view) : base(NAME, view)
	{
		view.clickHandler += (object sender, EventArgs args) =>
		{
			Pop(true);
		};
	}

	public CardMergeResultView innerView
	{
		get { return ViewComponent as CardMergeResultView; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_card_merge_result;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("enhanceCardReply");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		if (notification.Name != "enhanceCardReply")
		{
			return;
		}
		EnhanceResultVO vo = notification.Body as EnhanceResultVO;
		if (vo == null || !vo.success || vo.oldCard == null || vo.newCard == null)
		{
			return;
		}
		if (!isActive)
		{
			Push(false);
		}
		innerView.SetContent(vo);
		if (animCard != null)
		{
			SendNotification("module_upgrade_card_anim", new DeckItemVO[] { animCard, null, vo.newCard });
			animCard = null;
		}
	}
}
