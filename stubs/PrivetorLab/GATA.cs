// Stand-in for the maker's shared SDK, PrivetorLab.GATA: game analytics and push registration (GCM). Nothing is sent or recorded.
namespace PrivetorLab.GATA
{
	public static class GATA
	{
		/** Registers for Google Cloud Messaging pushes; does nothing. */
		public static void InitGCM()
		{
		}

		public static void GATALogin(string accountId)
		{
		}

		public static void RoleCreate(string roleId, string server)
		{
		}

		public static void RoleLogin(string roleId, string server, int level)
		{
		}

		public static void SetLevel(string roleId, int level)
		{
		}

		public static void RoleLogout(string roleId)
		{
		}

		/** A purchase's outcome (0 paid, 1 failed). */
		public static void OnRecharge(string transactionId, string productId, string price, string currencyCode, string platform, int state)
		{
		}
	}
}
