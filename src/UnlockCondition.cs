/**
 * A condition of a feature unlock (UnlockDataVO.conditions): the player level it needs.
 */
public class UnlockCondition
{
	/// <summary>
	/// The lowest player level at which this condition holds.
	/// </summary>
	public int count;
}
