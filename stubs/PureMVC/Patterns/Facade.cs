// Stand-in for PureMVC's Facade: the singleton entry point that ties the model, view and controller together.
using System;
using PureMVC.Core;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	/// <summary>
	/// Unlike PureMVC's Facade, this stub has no RemoveProxy, HasProxy, RemoveMediator,
	/// HasMediator, RemoveCommand or HasCommand; it passes on only registration, retrieval and
	/// notification.
	/// </summary>
	public class Facade : IFacade
	{
		// shared with subclasses: a subclass's own Instance reads and fills this same field
		protected static volatile IFacade m_instance;

		protected static readonly object m_staticSyncRoot = new object();

		protected IModel m_model;

		protected IView m_view;

		protected IController m_controller;

		protected Facade()
		{
			m_instance = this;
			InitializeFacade();
		}

		public static IFacade Instance
		{
			get
			{
				if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
						if (m_instance == null)
							m_instance = new Facade();
					}
				}
				return m_instance;
			}
		}

		protected virtual void InitializeFacade()
		{
			InitializeModel();
			InitializeController();
			InitializeView();
		}

		protected virtual void InitializeModel()
		{
			if (m_model == null)
				m_model = Model.Instance;
		}

		protected virtual void InitializeController()
		{
			if (m_controller == null)
				m_controller = Controller.Instance;
		}

		protected virtual void InitializeView()
		{
			if (m_view == null)
				m_view = View.Instance;
		}

		public virtual void RegisterProxy(IProxy proxy)
		{
			m_model.RegisterProxy(proxy);
		}

		public virtual IProxy RetrieveProxy(string proxyName)
		{
			return m_model.RetrieveProxy(proxyName);
		}

		public virtual void RegisterCommand(string notificationName, Type commandType)
		{
			m_controller.RegisterCommand(notificationName, commandType);
		}

		public virtual void RegisterMediator(IMediator mediator)
		{
			m_view.RegisterMediator(mediator);
		}

		public virtual IMediator RetrieveMediator(string mediatorName)
		{
			return m_view.RetrieveMediator(mediatorName);
		}

		public virtual void SendNotification(string notificationName)
		{
			NotifyObservers(new Notification(notificationName));
		}

		public virtual void SendNotification(string notificationName, object body)
		{
			NotifyObservers(new Notification(notificationName, body));
		}

		public virtual void SendNotification(string notificationName, object body, string type)
		{
			NotifyObservers(new Notification(notificationName, body, type));
		}

		public virtual void NotifyObservers(INotification notification)
		{
			m_view.NotifyObservers(notification);
		}
	}
}
