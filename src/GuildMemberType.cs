/**
 * A member's rank in a guild (GuildInfo.memberType, GuildMemberVO.memberType).
 */
public enum GuildMemberType
{
	LEADER = 1,
	OFFICER = 2
}
