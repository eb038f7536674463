// Stand-in for PureMVC's Notifier: base of mediators, proxies and commands; sends notifications through the facade.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Notifier : INotifier
	{
		protected IFacade Facade
		{
			get { return PureMVC.Patterns.Facade.Instance; }
		}

		public virtual void SendNotification(string notificationName)
		{
			Facade.SendNotification(notificationName);
		}

		public virtual void SendNotification(string notificationName, object body)
		{
			Facade.SendNotification(notificationName, body);
		}

		public virtual void SendNotification(string notificationName, object body, string type)
		{
			Facade.SendNotification(notificationName, body, type);
		}
	}
}
