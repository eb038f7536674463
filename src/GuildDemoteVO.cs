/// <summary>
/// Adds only an integer status, defaulting to 1, to BaseVO.
/// </summary>
public class GuildDemoteVO : BaseVO
{
        public int status = 1;
}
