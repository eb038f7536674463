// Stand-in for PureMVC's IModel: the registry of proxies by name.
namespace PureMVC.Interfaces
{
	public interface IModel
	{
		void RegisterProxy(IProxy proxy);

		IProxy RetrieveProxy(string proxyName);
	}
}
