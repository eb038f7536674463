namespace CommonlyVO
{
	/**
	 * A server answer that hands out rewards: reward is the list in config form
	 * ("{type}_{subtype}:{count},...", read with ItemHelper.ConvertToBaseItemVoArray).
	 */
	public class BaseRewardsVO : BaseVO
	{
		/// <summary>
		/// e.g. "1_5:3" is three of type 1, subtype 5.
		/// </summary>
		public string reward;
	}
}
