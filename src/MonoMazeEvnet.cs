/*
 * Base for maze events that are scene objects. Trigger does nothing when the manager is null.
 * Otherwise it activates the object, stores the manager for later view actions and calls Excute.
 */
using UnityEngine;

public abstract class MonoMazeEvnet : MonoBehaviour, IMazeEvent
{
	protected MazeEventManager eventManager;

	public virtual int callbackOrder
	{
		get
        {
            return 0;
		}
	}

	public EventComplete Callback
	{
		get;
		set;
	}

	public void Trigger(MazeEventManager eventManager, SimpleEventArgs args)
	{
		if (eventManager != null)
		{
			base.gameObject.SetActive(true);
			this.eventManager = eventManager;
			this.Excute(eventManager, args);
		}
	}

	protected abstract void Excute(MazeEventManager eventManager, SimpleEventArgs args);
}
