/**
 * Base costs and exp of a card star (GDSVO.rare, keyed by star).
 */
public class GDS_RareVO
{
	public float BaseEvolveCost;
	public float BaseMergeCost;
	/** exp a feeder of this star gives */
	public float BaseExp;
}
