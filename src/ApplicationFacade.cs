using PureMVC.Patterns;

/**
 * The game's facade: the one entry point to its proxies, mediators and commands.
 */
public class ApplicationFacade : Facade
{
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
}
