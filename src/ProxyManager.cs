using PureMVC.Interfaces;

/** Typed access to the proxies registered with the application facade. */
public static class ProxyManager
{
	public static T GetProxy<T>(string name) where T : class, IProxy
	{
		return ApplicationFacade.Instance.RetrieveProxy(name) as T;
	}
}
