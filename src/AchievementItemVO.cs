/** One achievement of the list that AchievementService.getAchievements returns (nothing in the client reads its fields yet). */
public class AchievementItemVO
{
}
