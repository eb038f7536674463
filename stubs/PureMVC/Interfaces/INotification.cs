// Stand-in for PureMVC's INotification: a named message with an optional body and type.
namespace PureMVC.Interfaces
{
	public interface INotification
	{
		string Name { get; }

		object Body { get; set; }

		string Type { get; set; }
	}
}
