using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * The event center, over the current screen: EventCenterProxy's events ("show_event_center") are listed on
 * EventCenterPanel; it closes by its close button ("close_event_center") or when Go Now leads to an event's module
 * ("go_now_event_center"). A reward card opened from it keeps the event picked ("set_current_active_posid_to_focus_id").
 */
public class EventCenterMediator : Mediator
{
	public new const string NAME = "EventCenterMediator";

	public EventCenterPanel eventCenterPanel { get { return ViewComponent as EventCenterPanel; } }

	public EventCenterMediator(EventCenterPanel view) : base(NAME, view)
	{
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("show_event_center");
		list.Add("close_event_center");
		list.Add("go_now_event_center");
		list.Add("set_current_active_posid_to_focus_id");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			case "show_event_center":
				EventCenterVO vo = notification.Body as EventCenterVO;
				if (vo.EventItems == null || vo.EventItems.Count == 0)
				{
					break; // no event runs
				}
				eventCenterPanel.gameObject.SetActive(true);
				eventCenterPanel.SetContent(vo);
				if (!EventCenterProxy.doNotClearFocusPosIdOnce)
				{
					EventCenterProxy.focusPosId = string.Empty;
				}
				EventCenterProxy.doNotClearFocusPosIdOnce = false;
				break;
			case "close_event_center":
			case "go_now_event_center":
				eventCenterPanel.SetPlayerChooseItemID(true);
				eventCenterPanel.gameObject.SetActive(false);
				break;
			case "set_current_active_posid_to_focus_id":
				if (eventCenterPanel.ActiveItem != null)
				{
					EventCenterProxy.focusPosId = eventCenterPanel.ActiveItem.data.posID;
				}
				break;
		}
	}
}
