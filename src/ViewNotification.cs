/** Names of the notifications that open the common dialogs. */
public static class ViewNotification
{
	public const string SHOW_CONFIRMATION = "showConfirmation";
	public const string SHOW_USE_ITEM = "module_use_item_prompt";
}
