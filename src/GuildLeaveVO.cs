/// <summary>
/// Adds to BaseVO only an integer status, set to 1 by default.
/// </summary>
public class GuildLeaveVO : BaseVO
{
        public int status = 1;
}
