using PureMVC.Patterns;
using SOLTANIA;

/**
 * The game's facade: the one entry point to its proxies, mediators and commands.
 */
public class ApplicationFacade : Facade
{
	public const string STARTUP = "startup";

	public new static ApplicationFacade Instance
	{
		get
		{
			if (m_instance == null)
			{
				lock (m_staticSyncRoot)
				{
					if (m_instance == null)
					{
						m_instance = new ApplicationFacade();
					}
				}
			}
			return m_instance as ApplicationFacade;
		}
	}

	protected override void InitializeModel()
	{
		m_model = SOLTANIA_Model.Instance;
	}

	protected override void InitializeController()
	{
		m_controller = SOLTANIA_Controller.Instance;
		RegisterCommand(STARTUP, typeof(StartupCommand));
	}

	protected override void InitializeView()
	{
		m_view = SOLTANIA_View.Instance;
	}

	/** The scene goes (a level load): its model, views and commands go with it, and a new facade waits for the next start. */
	public void OnDestroy()
	{
		((SOLTANIA_Model)m_model).OnDestroy();
		((SOLTANIA_View)m_view).OnDestroy();
		((SOLTANIA_Controller)m_controller).OnDestroy();
		new ApplicationFacade();
	}

	/** A notification whose type is an object (MediatorManager's popups: the mediator's Type, then its data): both travel in the body. */
	public void SendNotification(string notificationName, object body, object type)
	{
		if (type is string)
		{
			// a plain notification type (C# picks this overload for any three arguments)
			base.SendNotification(notificationName, body, (string)type);
			return;
		}
		SendNotification(notificationName, new object[] { body, type });
	}

	/** A notification whose type is a string goes as PureMVC sends it (the one above would take it otherwise). */
	public new void SendNotification(string notificationName, object body, string type)
	{
		base.SendNotification(notificationName, body, type);
	}

	public void Startup(MainContainer container)
	{
		SendNotification(STARTUP, container);
	}
}
