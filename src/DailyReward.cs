/**
 * The new player's daily login reward state (PlayerInfo.newPlayerDaily).
 */
public class DailyReward
{
	/** days whose reward has been drawn */
	public int gotDays;
	/** 1 when today's reward has been drawn, else 0 */
	public int isGotToday;
}
