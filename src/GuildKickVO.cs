/// <summary>
/// Adds one integer status to BaseVO, starting at 1 unless set.
/// </summary>
public class GuildKickVO : BaseVO
{
        public int status = 1;
}
