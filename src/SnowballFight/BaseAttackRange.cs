/*
 * Abstract IAttackRange base that leaves GetAttackRange, returning an int array for a target and
 * level, to subclasses.
 */
namespace SnowballFight
{
	public abstract class BaseAttackRange : IAttackRange
	{
		#region IAttackRange implementation
		
		public abstract int[] GetAttackRange (int target,int level);
		
		#endregion
	}
}
