/** Notification names shared by several modules. */
public class NotifyConst
{
	public const string FTE_COMPLETE_FTE = "fte_complete_fte";
	public const string SHOW_BUY_MULTI_ITEM = "show_buy_multi_item";
}
