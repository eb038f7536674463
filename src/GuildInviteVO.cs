/// <summary>
/// Adds to BaseVO a single integer status whose default is 1.
/// </summary>
public class GuildInviteVO : BaseVO
{
        public int status = 1;
}
