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

		/** The signed-in player's OAuth token; signed out, there is none. */
		public string GetAccessToken()
		{
			return string.Empty;
		}

		/** Opens the Google Play Games quest list; signed out, nothing opens. */
		public void LookUpQuest()
		{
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
