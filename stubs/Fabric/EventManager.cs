// Stand-in for the Fabric audio middleware's EventManager: an event goes to the active listeners of its name, whose components start, stop, pause or resume (silently).
using UnityEngine;

namespace Fabric
{
	public class EventManager
	{
		static readonly EventManager instance = new EventManager();

		public static EventManager Instance
		{
			get { return instance; }
		}

		/** Applies the action to the component of every active listener of the event; false when no listener has it. */
		public bool PostEvent(string eventName, EventAction action)
		{
			bool heard = false;
			foreach (EventListener listener in Object.FindObjectsOfType<EventListener>())
			{
				if (listener._eventName != eventName || !listener.isActiveAndEnabled)
				{
					continue;
				}
				Component target = listener.GetComponentInParent<Component>();
				if (target == null)
				{
					continue;
				}
				heard = true;
				target.Apply(action);
			}
			return heard;
		}
	}
}
