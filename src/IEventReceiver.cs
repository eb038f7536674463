// 接收以字串類型分派的事件
public interface IEventReceiver
{
	/// <summary>
	/// type names the event, and message carries its data as any object.
	/// </summary>
	void EventReceiver(string type, object message);
}
