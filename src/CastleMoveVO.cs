/**
 * The answer of the castle marcher's moves (CastleService.move, saveDest, encounterRetreat).
 */
public class CastleMoveVO : CastleBaseVO
{
	public UserCastle userCastle;
	public bool moveSucc;
	/** the enemy met on the road (CastleService.move), fought or fled through VersusAnimMediator (rivalCastle) */
	public VersusVO encounter;
}
