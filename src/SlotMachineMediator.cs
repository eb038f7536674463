/*
 * Drives the slot machine view from notifications. "module_slotmachine" asks the proxy for the
 * server data. "module_slotmachine_show" pushes the view and fills it with the VO and the
 * ItemProxy slot machine items. "module_slotmachine_result" stops the roll with the result VO. The
 * view reaches the proxy through the two delegates set in the constructor: one sends a roll's
 * cost, the other checks whether a roll may start.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// 老虎机: 打开时向服务器取数据, 转动时发送下注, 结果回来后停下转轮
/// </summary>
public class SlotMachineMediator : GameModuleMediator
{
	public new const string NAME = "SlotMachineMediator";

	public SlotMachineView slotMachineView { get { return this.ViewComponent as SlotMachineView; } }

	private SlotMachineProxy proxy { get { return Facade.RetrieveProxy(SlotMachineProxy.NAME) as SlotMachineProxy; } }

	public SlotMachineMediator(SlotMachineView view) : base(NAME, view)
	{
		// These are plain assignments, so each delegate holds only this mediator's handler and
		// replaces any handler set before.
		view.OnRollStartEvent = OnRollStart;
		view.OnCheckRollEvent = OnCheckRoll;
	}

	public override string GetModuleName()
	{
		return "module_slotmachine";
	}

	public override IList<string> ListNotificationInterests()
	{
		var list = base.ListNotificationInterests();
		list.Add("module_slotmachine");
		list.Add("module_slotmachine_show");
		list.Add("module_slotmachine_result");
		list.Add("module_slotmachine_refresh");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);

		switch (notification.Name)
		{
			case "module_slotmachine":
				proxy.GetSlotMachineServer();
				break;
			case "module_slotmachine_show":
				this.Push(false);
				slotMachineView.Vo = notification.Body as SlotMachineVO;
				var itemProxy = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
				slotMachineView.SetContent(itemProxy.GetSlotMachineItem());
				slotMachineView.RefreshOtaTextuers();
				break;
			case "module_slotmachine_result":
				slotMachineView.StopRoll(notification.Body as SlotMachineVO);
				break;
			case "module_slotmachine_refresh":
				// A refresh that arrives before the show notification has set Vo is dropped, so
				// the view is refreshed only once it holds data.
				if (slotMachineView.Vo != null)
				{
					slotMachineView.Refresh(notification.Body as SlotMachineVO);
				}
				break;
		}
	}

	private void OnRollStart(int cost)
	{
		proxy.SendRollStartMessage(cost);
	}

	private bool OnCheckRoll()
	{
		return proxy.GetTimeCountDown();
	}
}
