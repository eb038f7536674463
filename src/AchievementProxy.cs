using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// the player's achievements.
/// </summary>
public class AchievementProxy : Proxy
{
	public new const string NAME = "achievement_proxy";

	public AchievementProxy() : base(NAME)
	{
	}

	/** loads the achievements and opens the achievement module with them */
	public void GetAchievements()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "AchievementService.getAchievements";
		DServerConnection.instance.Post<AchievementVO>("gateway.php", dic, GetAchievementsCallBack);
	}

	private void GetAchievementsCallBack(AchievementVO vo)
	{
		if (vo.success)
		{
			SendNotification("module_achievement", vo);
		}
	}
}
