/**
 * A guild member as the server lists it (GuildMembersVO.allMembers); the might, donation and point
 * totals are shown by GuildMemberScrollViewItem's rank type (life = all time, weekly = this week).
 */
public class GuildMemberVO
{
	public int uid;
	public string name;
	public int rank;
	/** 1: leader, 2: officer, 3: member */
	public int memberType;
	public int level;
	public int flagId;
	/** unix time (UTC) */
	public int lastLogin;
	public int mightLife;
	public int mightWeekly;
	public int donateLife;
	public int donateWeekly;
	public int pointsLife;
	public int pointsWeekly;
}
