// Stand-in for the maker's shared SDK, PrivetorLab.KPush: local push notifications, kept in a list as the device would hold them; nothing shows.
using System;
using System.Collections.Generic;

namespace PrivetorLab.KPush
{
	/** A notification to show some seconds from now. */
	public class PushVO
	{
		public string message;
		public DateTime date;

		public PushVO(string message, int seconds)
		{
			this.message = message;
			date = DateTime.Now.AddSeconds(seconds);
		}

		/** Whether there is something to show, in the future. */
		public bool available
		{
			get { return !string.IsNullOrEmpty(message) && date > DateTime.Now; }
		}
	}

	public static class PushMgr
	{
		/** The local notifications scheduled. */
		public static readonly List<PushVO> scheduled = new List<PushVO>();

		public static void init()
		{
		}

		public static void clearAllLocalPush()
		{
			scheduled.Clear();
		}

		public static void localPush(PushVO push)
		{
			scheduled.Add(push);
		}
	}
}
