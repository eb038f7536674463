// Stand-in for PureMVC's IProxy: a named data holder kept by the model.
namespace PureMVC.Interfaces
{
	public interface IProxy : INotifier
	{
		string ProxyName { get; }

		object Data { get; set; }

		void OnRegister();
	}
}
