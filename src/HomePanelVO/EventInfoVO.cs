namespace HomePanelVO
{
	/// <summary>
	/// An event shown on the home panel's event bar.
	/// </summary>
	public class EventInfoVO
	{
		/** the kind of event: picks its icon and the notification a click sends (HomeEventConfig) */
		public int eventType;
		/** sent with the click's notification */
		public int subtype;
		/** seconds left until the event ends */
		public int countDown;
	}

	/// <summary>
	/// The Halloween event, when it is on.
	/// </summary>
	public class HalloweenEventVO
	{
		/** the item a pumpkin costs */
		public int costItem;
		/** seconds left until the event ends */
		public int countDown;
	}
}
