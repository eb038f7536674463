/*
 * Asks the maze module for its entrance screen, sending the notification with type "send_request".
 */
using UnityEngine;

public class MazeGoToEntrance : MazeEvent
{
	public override void Trigger(MazeEventManager eventManager, SimpleEventArgs args)
	{
		ApplicationFacade.Instance.SendNotification("maze_module_entrance", null, "send_request");
	}
}
