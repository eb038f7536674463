/**
 * Answer of GameService.getOnlineServer: the realms (worlds) the player may play on.
 */
public class RealmsInfosVO : BaseVO
{
	public RealmInfo[] RealmsInfo;
}
