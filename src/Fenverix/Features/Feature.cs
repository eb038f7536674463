namespace Fenverix.Features
{
	/** Ids of the server-switched features (ApplicationVO.IsFeatureOn) that the home panel shows by name. */
	public static class Feature
	{
		/** the VIP feature (id 105 everywhere else) */
		public const int TITLE_VIP = 105;
		public const int TITLE_MONTHL_CARD = 109;
	}
}
