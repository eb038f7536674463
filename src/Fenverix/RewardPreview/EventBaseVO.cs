/*
 * Plain data holder pairing an integer event type with an integer event id.
 */
namespace Fenverix.RewardPreview
{
	public class EventBaseVO
	{
		public int eventType;

		public int eventId;
	}
}
