// Stand-in for PureMVC's SimpleCommand: a command whose Execute the game overrides.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class SimpleCommand : Notifier, ICommand
	{
		public virtual void Execute(INotification notification)
		{
		}
	}
}
