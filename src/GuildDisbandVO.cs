/// <summary>
/// Extends GuildInfoVO with one integer status field that starts at 1.
/// </summary>
public class GuildDisbandVO : GuildInfoVO
{
    public int status = 1;
}
