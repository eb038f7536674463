using System.Collections.Generic;

/**
 * The answer to GameService.upgrade (ApplicationProxy.getGDSAndString): the game data (GDS) and the
 * localized strings, each with its version. A context is null when the client's cached copy is current.
 */
public class UpgradeVO : BaseVO
{
	/** the server is in maintenance: nothing else is sent */
	public bool isMaintainance;
	public GdsVO gds;
	public StrVO str;

	/**
	 * The game data and its version.
	 */
	public class GdsVO
	{
		public string version;
		public GDSVO context;
	}

	/**
	 * The localized strings (key -> string or nested table) and their version.
	 */
	public class StrVO
	{
		public string version;
		public Dictionary<string, object> context;
	}
}
