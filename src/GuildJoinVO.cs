/// <summary>
/// Extends GuildVO with just an integer status that defaults to 1.
/// </summary>
public class GuildJoinVO : GuildVO
{
    public int status = 1;
}
