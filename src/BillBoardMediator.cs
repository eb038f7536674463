using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The billboard, a module over the current screen (module key "BillBoardMediator": the screen below, e.g.
 * MagicForestBattleMediator, knows on return that only the board was read). Opened by "module_bill_board"
 * with the board's text, which no code sends yet; closing goes back to the screen below.
 */
public class BillBoardMediator : ModuleMediator
{
	public new const string NAME = "BillBoardMediator";

	public BillBoardMediator(BillBoardView view) : base(NAME, view)
	{
		view.closeHandler = OnClose;
	}

	public BillBoardView billBoardView
	{
		get { return ViewComponent as BillBoardView; }
	}

	public override string GetModuleName()
	{
		return NAME;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_bill_board");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_bill_board":
				Push(true);
				billBoardView.SetContent(notification.Body as string);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.ShowScreenMask(true);
	}

	public override void OnModuleSwitchedOut()
	{
		MainContainer.ShowScreenMask(false);
	}

	void OnClose()
	{
		Pop(true);
	}
}
