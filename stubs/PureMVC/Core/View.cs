// Stand-in for PureMVC's View: the singleton registry of mediators and of the observers of each notification name.
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace PureMVC.Core
{
	/// <summary>
	/// Unlike PureMVC's View, this stub has no RemoveObserver, RemoveMediator or HasMediator, so a
	/// registered mediator and its observers are never dropped and never receive OnRemove.
	/// </summary>
	public class View : IView
	{
		protected static volatile IView m_instance;

		protected static readonly object m_staticSyncRoot = new object();

		protected readonly object m_syncRoot = new object();

		protected IDictionary<string, IMediator> m_mediatorMap = new Dictionary<string, IMediator>();

		protected IDictionary<string, List<IObserver>> m_observerMap = new Dictionary<string, List<IObserver>>();

		protected View()
		{
			m_instance = this;
		}

		public static IView Instance
		{
			get
			{
				if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
						if (m_instance == null)
							m_instance = new View();
					}
				}
				return m_instance;
			}
		}

		public virtual void RegisterObserver(string notificationName, IObserver observer)
		{
			lock (m_syncRoot)
			{
				List<IObserver> observers;
				if (!m_observerMap.TryGetValue(notificationName, out observers))
				{
					observers = new List<IObserver>();
					m_observerMap[notificationName] = observers;
				}
				observers.Add(observer);
			}
		}

		public virtual void NotifyObservers(INotification notification)
		{
			IObserver[] observers;
			lock (m_syncRoot)
			{
				List<IObserver> list;
				if (notification.Name == null || !m_observerMap.TryGetValue(notification.Name, out list))
					return;
				// a copy, so observers may register or send notifications while this one is delivered
				observers = list.ToArray();
			}
			foreach (IObserver observer in observers)
			{
				observer.NotifyObserver(notification);
			}
		}

		public virtual void RegisterMediator(IMediator mediator)
		{
			lock (m_syncRoot)
			{
				if (m_mediatorMap.ContainsKey(mediator.MediatorName))
					return;
				m_mediatorMap[mediator.MediatorName] = mediator;
			}

			IList<string> interests = mediator.ListNotificationInterests();
			if (interests != null && interests.Count > 0)
			{
				IObserver observer = new Observer(mediator.HandleNotification, mediator);
				foreach (string interest in interests)
				{
					RegisterObserver(interest, observer);
				}
			}
			mediator.OnRegister();
		}

		public virtual IMediator RetrieveMediator(string mediatorName)
		{
			lock (m_syncRoot)
			{
				IMediator mediator;
				return mediatorName != null && m_mediatorMap.TryGetValue(mediatorName, out mediator) ? mediator : null;
			}
		}
	}
}
