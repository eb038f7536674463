/// <summary>
/// A component told by AnimationEventHandler that an animation has ended.
/// </summary>
public interface IEventHandler
{
	void EventHanlder();
}
