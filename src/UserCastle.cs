/**
 * Where the player's marcher is on the castle map: the path it walks (from / to castle ids),
 * its step on that path, and its progress towards the destination castle.
 */
public class UserCastle
{
	public string from;
	public string to;
	public string destination;
	public int step;
	public int totalSteps;
	public int totalMovedSteps;
	public int totalStepsToDest;
	public int moveType;
	public string subEvent;
}
