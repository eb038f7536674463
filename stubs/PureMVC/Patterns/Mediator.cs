// Stand-in for PureMVC's Mediator: a named view helper; the view sends it every notification named in ListNotificationInterests.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	/// <summary>
	/// Unlike PureMVC's Mediator, this stub has no OnRemove hook, as nothing here removes a
	/// mediator.
	/// </summary>
	public class Mediator : Notifier, IMediator
	{
		public const string NAME = "Mediator";

		protected string m_mediatorName;

		protected object m_viewComponent;

		public Mediator()
			: this(NAME, null)
		{
		}

		public Mediator(string mediatorName)
			: this(mediatorName, null)
		{
		}

		public Mediator(string mediatorName, object viewComponent)
		{
			m_mediatorName = mediatorName ?? NAME;
			m_viewComponent = viewComponent;
		}

		public virtual string MediatorName
		{
			get { return m_mediatorName; }
		}

		public virtual object ViewComponent
		{
			get { return m_viewComponent; }
			set { m_viewComponent = value; }
		}

		public virtual IList<string> ListNotificationInterests()
		{
			return new List<string>();
		}

		public virtual void HandleNotification(INotification notification)
		{
		}

		public virtual void OnRegister()
		{
		}
	}
}
