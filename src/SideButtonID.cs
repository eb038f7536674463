/**
 * Tags of side tool bar buttons.
 */
public class SideButtonID
{
	public const string INVENTORY = "inventory";
}
