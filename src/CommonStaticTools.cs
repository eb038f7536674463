/// <summary>
/// 公共的静态小工具
/// </summary>
public static class CommonStaticTools
{
	/// <summary>
	/// 活动时间结束: 回到主页
	/// </summary>
	public static void TimeUpAndGoHome()
	{
		// This only sends the notification. Its handler opens the home screen.
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
}
