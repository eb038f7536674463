/**
 * The bosses the player can fight (BossService / CityEventService / MazeService boss lists).
 */
public class BossListVO : BaseVO
{
	public BossItemVO[] bossList;
	/** why the list could not be given, e.g. the city event is over */
	public ELogicCode logicCode;
}
