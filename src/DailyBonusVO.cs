/**
 * One day of the login rewards: the day number, its reward (qny times) and the seconds it counts
 * down: < 0 while it can be claimed (seconds till it expires), >= 0 till it can be claimed.
 */
public class DailyBonusVO
{
	public int day;
	public int qny;
	public int countDown;
	public RewardVO reward;
}
