// Stand-in for PureMVC's Model: the singleton registry of proxies by name.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Core
{
	/// <summary>
	/// Unlike PureMVC's Model, this stub has no RemoveProxy or HasProxy, and a proxy never receives
	/// OnRemove.
	/// </summary>
	public class Model : IModel
	{
		protected static volatile IModel m_instance;

		protected static readonly object m_staticSyncRoot = new object();

		protected readonly object m_syncRoot = new object();

		protected IDictionary<string, IProxy> m_proxyMap = new Dictionary<string, IProxy>();

		protected Model()
		{
			m_instance = this;
		}

		public static IModel Instance
		{
			get
			{
				if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
						if (m_instance == null)
							m_instance = new Model();
					}
				}
				return m_instance;
			}
		}

		public virtual void RegisterProxy(IProxy proxy)
		{
			lock (m_syncRoot)
			{
				m_proxyMap[proxy.ProxyName] = proxy;
			}
			proxy.OnRegister();
		}

		public virtual IProxy RetrieveProxy(string proxyName)
		{
			lock (m_syncRoot)
			{
				IProxy proxy;
				return proxyName != null && m_proxyMap.TryGetValue(proxyName, out proxy) ? proxy : null;
			}
		}
	}
}
