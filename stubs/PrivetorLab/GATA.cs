// Stand-in for the maker's shared SDK, PrivetorLab.GATA: game analytics and push registration (GCM). Nothing is sent or recorded.
namespace PrivetorLab.GATA
{
	public static class GATA
	{
		/** Registers for Google Cloud Messaging pushes; does nothing. */
		public static void InitGCM()
		{
		}
	}
}
