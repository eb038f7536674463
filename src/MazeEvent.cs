/*
 * Base for maze events that are not scene objects. callbackOrder defaults to Auto (0), so the
 * manager calls the callback after Trigger.
 */
using UnityEngine;

public abstract class MazeEvent : IMazeEvent
{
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

    public abstract void Trigger(MazeEventManager eventManager, SimpleEventArgs args);
}
