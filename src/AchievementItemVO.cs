/** One achievement of the list that AchievementService.getAchievements returns. */
public class AchievementItemVO
{
	public int ID;
	public string name;
	public string desc;
	/** how far the player got, of total */
	public int count;
	public int total;
	/** whether its reward was claimed (AchievementService.claim) */
	public bool claimed;
}
