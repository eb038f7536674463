/** Ids of the delayed tasks that views put on FPSDisplay's delay-event scheduler. */
public static class SchedulerTask
{
	public const int GIFT_COUNTDOWN = 1;
	public const int Halloween_Key = 2;
}
