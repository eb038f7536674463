/** Notifications that open shared dialogs. */
public class Commands
{
	public const string ShowConfirmation = "showConfirmation";
	public const string ShowCardBrowser = "showCardBrowser";
	public const string ShowOTATextureDialog = "showOTATextureDialog";
}
