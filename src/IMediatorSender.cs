using System;

/// <summary>
/// A view that sends messages (name, body) to its mediator (see DynamicModuleMediator, BaseView).
/// </summary>
public interface IMediatorSender
{
	event Action<string, object> Sender;
}
