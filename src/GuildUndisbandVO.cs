/// <summary>
/// Extends GuildInfoVO with one integer status field initialised to 1.
/// </summary>
public class GuildUndisbandVO : GuildInfoVO
{
    public int status = 1;
}
