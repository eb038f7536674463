/*
 * Subclass of BaseAttackRange whose GetAttackRange throws an Exception on every call instead of
 * returning a range.
 */
using System;

namespace SnowballFight
{
	public class LineAttack : BaseAttackRange
	{
		public LineAttack ()
		{
		}

		#region implemented abstract members of SnowballFight.BaseAttackRange
		
		public override int[] GetAttackRange (int target,int level)
		{
			throw new Exception();
		}
		
		#endregion
	}
}
