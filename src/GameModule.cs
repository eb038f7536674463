/** Notifications of the module switching. */
public static class GameModule
{
	// body: the name of the module to open (SideBarClickCommand)
	public const string NOTI_SIDEBAR_CLICK = "sideBarClick";
}
