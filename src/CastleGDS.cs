/**
 * The castle siege event's game data (sent with CastleService.getCastles when it changed, else read
 * from the cache): the castles, the routes between them with their way points, and the event's timings.
 */
public class CastleGDS
{
	public GDS_CastleInfo[] castleList;
	public GDS_CastleRoute[] castleRoute;
	public GDS_CastleWayPoint[] castleWayPoints;
	public CastleCommonVO castleCommon;

	/**
	 * The event's settings; the times are in hours.
	 */
	public class CastleCommonVO
	{
		public float siegeTime;
		public float combatTime;
		public float recoveryTime;
		public float claimTime;
		public float protectionTime;
		/** votes a guild needs to claim a castle */
		public int claimNum;
	}
}

/**
 * One castle (or gate) of the castle siege map.
 */
public class GDS_CastleInfo
{
	public int id;
	/** 0: gate, 1: castle */
	public int type;
	/** string id of its name */
	public string name;
	public string sceneName;
	/** map position "x:y" */
	public string position;
}

/**
 * A route between two castles: its id, length in steps and its way points.
 */
public class GDS_CastleRoute
{
	public int id;
	public int castleId_1;
	public int castleId_2;
	public int step;
	/** the way point ids, from castleId_1 to castleId_2 */
	public string wayPoints;
}

/**
 * A way point of a castle route.
 */
public class GDS_CastleWayPoint
{
	public string id;
	/** map position "x:y" */
	public string position;
}
