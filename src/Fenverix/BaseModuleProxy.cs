using System.Collections.Generic;
using PureMVC.Patterns;

namespace Fenverix
{
	/**
	 * Base of the module proxies: named after the module (or after its own class when no name is given)
	 * and posting their requests straight to the given php file.
	 */
	public class BaseModuleProxy : Proxy
	{
		public BaseModuleProxy(string name = null)
			: base(name)
		{
			m_proxyName = name ?? GetType().Name;
		}

		/**
		 * A new request parameter list, holding the action when one is given.
		 */
		protected Dictionary<string, string> GenericParamter(string action = null)
		{
			Dictionary<string, string> parameter = new Dictionary<string, string>();
			if (action != null)
			{
				parameter.Add("action", action);
			}
			return parameter;
		}

		protected void Post<T>(string url, Dictionary<string, string> parameter, CompleteCallBack<T> callback)
		{
			DServerConnection.instance.Post<T>(url, parameter, callback);
		}
	}
}
