// Stand-in for PureMVC's IView: the registry of mediators and of observers per notification name.
namespace PureMVC.Interfaces
{
	public interface IView
	{
		void RegisterObserver(string notificationName, IObserver observer);

		void NotifyObservers(INotification notification);

		void RegisterMediator(IMediator mediator);

		IMediator RetrieveMediator(string mediatorName);
	}
}
