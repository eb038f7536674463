/// <summary>
/// Adds an integer status, defaulting to 1, to what BaseVO holds.
/// </summary>
public class GuildPromoteVO : BaseVO
{
        public int status = 1;
}
