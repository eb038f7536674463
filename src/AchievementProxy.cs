/*
 * Sends the two achievement requests to gateway.php through DServerConnection and turns good
 * answers into notifications. A loaded list goes out as "module_achievement" for
 * AchievementMediator, and a successful claim goes out as CLAIMED with its AchievementClaimVO.
 * Failed answers send nothing, so the shown list stays as it was.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// the player's achievements.
/// </summary>
public class AchievementProxy : Proxy
{
	public new const string NAME = "achievement_proxy";
	public const string CLAIMED = "achievement_claimed";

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

	/** claims the reward of a reached achievement */
	public void ClaimAchievement(int id)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "AchievementService.claim";
		// Every post parameter is a string, so the id is sent as its decimal text.
		dic["ID"] = id.ToString();
		DServerConnection.instance.Post<AchievementClaimVO>("gateway.php", dic, ClaimAchievementCallBack);
	}

	private void ClaimAchievementCallBack(AchievementClaimVO vo)
	{
		if (vo.bClaimSuccessfully)
		{
			SendNotification(CLAIMED, vo);
		}
	}
}
