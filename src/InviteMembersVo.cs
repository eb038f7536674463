/**
 * Answer of GuildService.getMembersFromUid: the guild mates one may invite to pray, and the invitations left.
 */
public class InviteMembersVo : BaseVO
{
	public PrayerMembers[] allMembers;
	public int inviteTimes;
}

/**
 * Answer of PrayService.sendInvite: the invitations left.
 */
public class InviteSuccessVo : BaseVO
{
	public int inviteTimes;
}
