// Stand-in for PureMVC's Observer: calls a notify method, remembering the object that method belongs to.
using System;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Observer : IObserver
	{
		private readonly Action<INotification> m_notifyMethod;

		private readonly object m_notifyContext;

		public Observer(Action<INotification> notifyMethod, object notifyContext)
		{
			m_notifyMethod = notifyMethod;
			m_notifyContext = notifyContext;
		}

		public virtual void NotifyObserver(INotification notification)
		{
			m_notifyMethod(notification);
		}

		public virtual bool CompareNotifyContext(object obj)
		{
			return ReferenceEquals(m_notifyContext, obj);
		}
	}
}
