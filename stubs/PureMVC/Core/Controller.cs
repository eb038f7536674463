// Stand-in for PureMVC's Controller: the singleton that maps notification names to command types and runs a new command per notification.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace PureMVC.Core
{
	/// <summary>
	/// Unlike PureMVC's Controller, this stub has no RemoveCommand or HasCommand, so a
	/// notification's command mapping, once registered, can be replaced but never dropped.
	/// </summary>
	public class Controller : IController
	{
		protected static volatile IController m_instance;

		protected static readonly object m_staticSyncRoot = new object();

		protected readonly object m_syncRoot = new object();

		protected IView m_view;

		protected IDictionary<string, Type> m_commandMap = new Dictionary<string, Type>();

		protected Controller()
		{
			m_instance = this;
			InitializeController();
		}

		public static IController Instance
		{
			get
			{
				if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
						if (m_instance == null)
							m_instance = new Controller();
					}
				}
				return m_instance;
			}
		}

		protected virtual void InitializeController()
		{
			m_view = View.Instance;
		}

		public virtual void RegisterCommand(string notificationName, Type commandType)
		{
			bool isNew;
			lock (m_syncRoot)
			{
				isNew = !m_commandMap.ContainsKey(notificationName);
				m_commandMap[notificationName] = commandType;
			}
			if (isNew)
				m_view.RegisterObserver(notificationName, new Observer(ExecuteCommand, this));
		}

		public virtual void ExecuteCommand(INotification notification)
		{
			Type commandType;
			lock (m_syncRoot)
			{
				if (!m_commandMap.TryGetValue(notification.Name, out commandType))
					return;
			}
			ICommand command = (ICommand)Activator.CreateInstance(commandType);
			command.Execute(notification);
		}
	}
}
