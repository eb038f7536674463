/// <summary>
/// Adds an integer status, initialised to 1, on top of BaseVO.
/// </summary>
public class GuildEditDescVO : BaseVO
{
        public int status = 1;
}
