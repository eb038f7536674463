/**
 * The recent gacha summons shown by GachaRecentView.
 */
public class GachaEventsVO : BaseVO
{
	/// <summary>
	/// The summons, in the order the server sent them.
	/// </summary>
	public GachaEventVO[] events;
}
