/**
 * The answer to GameService.updateSeed (ApplicationProxy.updateSeed): the server's time; chat info comes in BaseVO.chatInfo.
 */
public class UP_SEEDVO : BaseVO
{
	/// <summary>
	/// The server's clock, the same kind of value as TimeVO.time.
	/// </summary>
	public long time;
}
