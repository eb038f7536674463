// Stand-in for PureMVC's IObserver: a callback plus the object it belongs to, kept by the view per notification name.
namespace PureMVC.Interfaces
{
	public interface IObserver
	{
		void NotifyObserver(INotification notification);

		bool CompareNotifyContext(object obj);
	}
}
