// Stand-in for the maker's shared SDK, PrivetorLab.Sys: system services; this device has no Google Play services, so no advertising id.
namespace PrivetorLab.Sys
{
	public class KSysMgr
	{
		static readonly KSysMgr instance = new KSysMgr();

		public static KSysMgr getInstance()
		{
			return instance;
		}

		/** The Google advertising id; empty, as off Google Play services there is none. */
		public string GetGAID()
		{
			return string.Empty;
		}
	}
}
