// Stand-in for PureMVC's IController: maps notification names to command types and runs them.
using System;

namespace PureMVC.Interfaces
{
	public interface IController
	{
		void RegisterCommand(string notificationName, Type commandType);

		void ExecuteCommand(INotification notification);
	}
}
