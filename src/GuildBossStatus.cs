/**
 * The state of a guild boss (GuildBossVO.status): it may be unleashed, it is being hunted, or its
 * hunt is over and its rewards are rolled for.
 */
public enum GuildBossStatus
{
	CAN_HUNT = 1,
	IN_HUNT = 2,
	IN_ROLL = 3
}
