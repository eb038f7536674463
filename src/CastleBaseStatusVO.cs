/**
 * The status of the castles of the castle siege event (CastleService.getCastleStatus).
 */
public class CastleBaseStatusVO : BaseVO
{
	public CastleInfoVO[] castles;
}
