// Stand-in for PureMVC's INotifier: anything that can send notifications through the facade.
namespace PureMVC.Interfaces
{
	public interface INotifier
	{
		void SendNotification(string notificationName);

		void SendNotification(string notificationName, object body);

		void SendNotification(string notificationName, object body, string type);
	}
}
