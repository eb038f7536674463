// Stand-in for the maker's shared SDK, PrivetorLab.Social: the Google Play Games service, which here is always signed out, so events and quest claims go nowhere.
namespace PrivetorLab.Social
{
	public class KGoogleService
	{
		static readonly KGoogleService instance = new KGoogleService();

		public static KGoogleService getInstance()
		{
			return instance;
		}

		/** Adds to a Google Play Games event; signed out, nothing is sent. */
		public void SubmitEvent(string eventId, long count)
		{
		}

		/** Marks a Google Play Games quest's reward as claimed; signed out, nothing is sent. */
		public void ClaimQuestReward(string questId)
		{
		}
	}
}
