/**
 * The castle siege event (CastleService.getCastles): the player's marcher and, when it changed, the event's data.
 */
public class CastleSiegeVO : CastleBaseVO
{
	public UserCastle userCastle;
	/** set with a new castleGDS */
	public int newEventId;
	public CastleGDS castleGDS;
	/** seconds until the event ends */
	public int eventLeftSecs;
}
