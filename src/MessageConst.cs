/** Notification names used by the shop. */
public class MessageConst
{
	public const string RESP_GET_SHOP_LIST_OK = "getShopListOk";
	public const string RESP_ITEMPROXY_BUY_ITEM_OK = "buy_item_ok";
	public const string MODULE_OPEN_INVENTORY = "module_open_inventory";
	/// <summary>
	/// The value differs from the constant's name, and notifications match on the string, so
	/// listeners must use "player_info_refresh".
	/// </summary>
	public const string USERINFO_UPDATE = "player_info_refresh";
	public const string MODULE_SLOTMACHINE_SHOP = "moduel_slotmachine_shop";
	public const string BUY_ITEM = "buy_item";
	public const string REFRESH_SHOP_ITEM_PURCHASELIMIT = "refresh_shop_item_purchaselimit";
	public const string SET_SIDE_BAR_TIP = "set_side_bar_tip";
	public const string HIDE_SIDE_TOOL_BAR_TIP = "hideSideToolBarTip";
	/// <summary>
	/// Holds the same string as NotiConst.SHOW_CONFIRMATION, so the shop and the equipment screens
	/// raise one and the same notification.
	/// </summary>
	public const string SHOW_CONFIRMATION = "showConfirmation";
}
