/**
 * The monthly card (GDSVO.monthCard).
 */
public class GDS_MonthlyCard
{
	/** days before the end from which the remaining days are shown */
	public int num1;
}
