/// <summary>
/// Extends GuildInfoVO with a member array, a next page number and a status that defaults to 1.
/// </summary>
public class GuildMembersVO : GuildInfoVO
{
    public GuildMemberVO[] allMembers;
    public int nextPage;
    public int status = 1;
}
