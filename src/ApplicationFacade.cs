using PureMVC.Patterns;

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

	protected override void InitializeController()
	{
		base.InitializeController();
		RegisterCommand(STARTUP, typeof(StartupCommand));
	}

	public void Startup(MainContainer container)
	{
		SendNotification(STARTUP, container);
	}
}
