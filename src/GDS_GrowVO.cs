/**
 * Card growth for one level (GDSVO.grow, keyed by level): exp to the next level per star
 * (exp when the star has none), feeder prices per star, the enhance prices and the
 * hp / atk multipliers of the three growth types (GDS_CardVO.GrowType).
 */
public class GDS_GrowVO
{
	public float exp;
	public float exp1;
	public float exp2;
	public float exp3;
	public float exp4;
	public float exp5;
	public float exp6;
	public float exp7;
	public float exp8;
	public float exp9;

	public float feederprice;
	public float feederprice1;
	public float feederprice2;
	public float feederprice3;
	public float feederprice4;
	public float feederprice5;
	public float feederprice6;
	public float feederprice7;
	public float feederprice8;
	public float feederprice9;

	/** enhance cost of the card being enhanced */
	public float targetprice;
	/** evolve costs of the two cards */
	public float fatherprice;
	public float motherprice;

	public float multiple1;
	public float multiple2;
	public float multiple3;
}
