/*
 * Holds the random arena's notification and view event names. Each constant's value equals its
 * name, so a constant and its literal string are interchangeable.
 */
namespace Fenverix.RandomAreana
{
	/** Names of the notifications and view events of the random arena. */
	public static class NotificationName
	{
		public const string module_random_arena = "module_random_arena";
		/// <summary>
		/// These two strings equal NotificationEnum's members of the same name through ToString().
		/// </summary>
		public const string enter_module_random_arena = "enter_module_random_arena";
		public const string random_arena_rewards_preview_enter = "random_arena_rewards_preview_enter";
		/// <summary>
		/// Listeners compare these exact strings, spelling included.
		/// </summary>
		public const string random_arena_clan_sleceted = "random_arena_clan_sleceted";
		public const string random_arena_combo_sleceted = "random_arena_combo_sleceted";
		public const string random_arena_cards_sleceted = "random_arena_cards_sleceted";
		public const string random_arena_editor_deck = "random_arena_editor_deck";
		public const string random_arena_cancel = "random_arena_cancel";
		public const string random_arena_enroll = "random_arena_enroll";
		public const string show_rewards_preview = "show_rewards_preview";
		public const string constants_close = "constants_close";
		public const string constants_get_help = "constants_get_help";
		public const string module_feature_help = "module_feature_help";
		public const string module_new_deck_editor = "module_new_deck_editor";
		public const string showCardBrowser = "showCardBrowser";
		/// <summary>
		/// This is the name DeckProxy is retrieved by, as in the mediators' RetrieveProxy calls,
		/// not a notification name.
		/// </summary>
		public const string DeckProxy = "DeckProxy";
	}
}
