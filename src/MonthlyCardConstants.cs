/// <summary>
/// Monthly card constants.
/// </summary>
public class MonthlyCardConstants
{
	/// <summary>
	/// Action names for the monthly card view's handler.
	/// </summary>
	public const string ACTION_CLOSE = "action_close";
	public const string ACTION_COLLECT = "action_collect";
	public const string ACTION_BUY_MORE = "action_buy_more";
}
