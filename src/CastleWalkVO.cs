/**
 * The result of one march of the castle marcher (CastleMarcher.MarchRequestSucc).
 */
public class CastleWalkVO
{
	public int step;
	public bool moveSucc;
	/** UserCastle.moveType */
	public int type;
	/** the castle the marcher stands at, empty while on a route */
	public string reachedCastleID;
}
