// Stand-in for PureMVC's ICommand: the controller runs Execute for each notification it is registered for.
namespace PureMVC.Interfaces
{
	public interface ICommand : INotifier
	{
		void Execute(INotification notification);
	}
}
