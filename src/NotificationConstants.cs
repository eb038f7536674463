/** Names of the notifications of the VIP module, the same strings their senders and listeners use. */
public static class NotificationConstants
{
	/// <summary>
	/// The same string as NotificationNames.game_tick, so a notification sent under either constant
	/// reaches the listeners of both.
	/// </summary>
	public const string GAME_TICK = "game_tick";
	public const string MODULE_VIP = "module_vip";
	/// <summary>
	/// Listeners compare the string, not the constant's name, so "vip_open_intros" is what a sender
	/// and a listener must both use, whatever the constant is called.
	/// </summary>
	public const string OPEN_VIP_INTRO = "vip_open_intros";
	public const string OPEN_NEXT_VIP_INTRO = "open_next_vip_intro";
	/// <summary>
	/// Unlike its neighbours this value is camelCase; a change to the string must be matched by
	/// every sender and listener that spells it.
	/// </summary>
	public const string VIP_GACHA_VIP_RETRY = "vipGachaVipRetry";

	// replies of VIPProxy
	public const string NOTIF_GET_VIP_PACKS_REPLY = "notification_get_vip_packs_reply";
	public const string NOTIF_GET_VIP_GIFTS_REPLY = "notification_get_vip_gifts_reply";
	public const string NOTIF_GET_VIP_INTROS_REPLY = "notification_get_vip_intros_reply";
	public const string NOTIF_GET_VIP_GACHA_REPLY = "notification_get_vip_gacha_reply";
	public const string NOTIF_BUY_VIP_PACK_REPLY = "notification_buy_vip_pack_reply";
	public const string NOTIF_CLAIM_WEEKLY_GIFT_REPLY = "notification_claim_weekly_gift_reply";
	public const string NOTIF_CLAIM_MONTHLY_GIFT_REPLY = "notification_claim_monthly_gift_reply";
	public const string NOTIF_USE_VIP_ITEM_REPLY = "notification_use_vip_item_reply";
	public const string NOTIF_VIP_SUMMON_REPLY = "notification_vip_summon_reply";
	public const string NOTIF_VIP_SUMMON_HISTORY_REPLY = "notification_vip_summon_history_reply";
	public const string NOTIF_VIP_EXCHANGE_REPLY = "notification_vip_exchange_reply";
	public const string NOTIF_VIP_GACHA_RETRY_REPLY = "notification_vip_gacha_retry_reply";
	public const string NOTIF_VIP_GACHA_RETRY_UPDATE = "notification_vip_gacha_retry_update";
	public const string NOTIF_CONFIRM_TARGET_GACHA_CARD_VIP = "notification_confirm_target_gacha_card_vip";

	// first time experience
	public const string FTE_COMMAND_MSG = "fte_command_msg";
	public const string FTE_PING_HINT_OBJECT = "fte_ping_hint_object";
	public const string FTE_PONG_HINT_OBJECT = "fte_pong_hint_object";
	public const string FTE_VIP_START_ROLL = "fte_vip_start_roll";
	public const string FTE_VIP_SHOW_DIALOG = "fte_vip_show_dialog";
}
