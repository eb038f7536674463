/*
 * Holds the busy views in a set and shows or hides the connecting indicator as they register and
 * unregister.
 */
using System.Collections.Generic;

namespace Fenverix.Common
{
	/** Keeps the "connecting" indicator up while any watcher (a view busy loading) is registered. */
	public class ConnectingHelper
	{
		private static ConnectingHelper m_instance;
		private readonly HashSet<object> m_watchers = new HashSet<object>();

		public static ConnectingHelper Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new ConnectingHelper();
				}
				return m_instance;
			}
		}

		public void AddWatcher(object _watcher)
		{
			// HashSet.Add returns false for a watcher already present, so a repeated add does not
			// show the indicator again.
			if (_watcher != null && m_watchers.Add(_watcher))
			{
				MainContainer.ShowConnecting(true);
			}
		}

		public void RemoveWathcer(object _watcher)
		{
			if (_watcher != null && m_watchers.Remove(_watcher))
			{
				MainContainer.ShowConnecting(false);
			}
		}
	}
}
