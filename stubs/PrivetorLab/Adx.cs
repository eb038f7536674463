// Stand-in for the maker's shared SDK, PrivetorLab.Adx: AdX install/conversion tracking. Nothing is sent or recorded.
namespace PrivetorLab.Adx
{
	public static class ADX
	{
		public static void SendAdXEvent(string eventName, string data, string currency)
		{
		}
	}
}
