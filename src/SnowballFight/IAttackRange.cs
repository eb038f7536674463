namespace SnowballFight
{
	/** The cells an attack on a target cell hits, at a given level. */
	public interface IAttackRange
	{
		int[] GetAttackRange(int target, int level);
	}
}
