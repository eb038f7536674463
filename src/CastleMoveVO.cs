/**
 * The answer of the castle marcher's moves (CastleService.move, saveDest, encounterRetreat).
 */
public class CastleMoveVO : CastleBaseVO
{
	public UserCastle userCastle;
	public bool moveSucc;
}
