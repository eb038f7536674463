/** Called when a maze event has finished (see EventCallbackType for when). */
public delegate void EventComplete();

/** A maze event that MazeEventManager triggers by its MazeEventType id. */
public interface IMazeEvent
{
	/** EventCallbackType: when the manager calls the completion callback. */
	int callbackOrder { get; }

	EventComplete Callback { get; set; }

	void Trigger(MazeEventManager eventManager, SimpleEventArgs args);
}
