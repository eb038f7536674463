// Stand-in for PureMVC's IFacade: the single entry point to the model, view and controller.
using System;

namespace PureMVC.Interfaces
{
	public interface IFacade : INotifier
	{
		void RegisterProxy(IProxy proxy);

		IProxy RetrieveProxy(string proxyName);

		void RegisterCommand(string notificationName, Type commandType);

		void RegisterMediator(IMediator mediator);

		IMediator RetrieveMediator(string mediatorName);

		void NotifyObservers(INotification notification);
	}
}
