/**
 * A card that, fed to another, gives it levels or exp instead of the usual exp
 * (GDSVO.specialEnhance, keyed by card id).
 */
public class GDS_SpecialEnhanceVO
{
	/** levels added (0: none) */
	public int addLvl;
	/** exp added when addLvl is 0 */
	public int addExp;
}
