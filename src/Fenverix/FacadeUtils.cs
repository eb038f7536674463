using PureMVC.Interfaces;

namespace Fenverix
{
	public static class FacadeUtils
	{
		/// <summary>
		/// the proxy registered under name, or under the proxy class's name when no name is given.
		/// </summary>
		public static T RetrieveProxy<T>(this IFacade facade, string name = null) where T : class
		{
			return facade.RetrieveProxy(string.IsNullOrEmpty(name) ? typeof(T).Name : name) as T;
		}
	}
}
