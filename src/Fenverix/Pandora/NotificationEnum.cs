namespace Fenverix.Pandora
{
	/**
	 * Notification names the Fenverix proxies send, by name (NotificationEnum.x.ToString()).
	 */
	public enum NotificationEnum
	{
		set_content,
		show_anniversary_gift_view,
		enter_module_random_arena,
		random_arena_rewards_preview_enter,
		quest_auto_explore_enter,
		quest_auto_explore_rewards_preview,
		quest_auto_explore_rewards_show,
	}
}
