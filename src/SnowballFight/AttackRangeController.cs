/*
 * Maps each attack type constant to a handler that lists the grid cell indices hit around a target
 * cell. GetAttackRange clears one shared list and then invokes the handler. The handler appends to
 * that list and returns the same instance, so a result held by a caller is emptied and refilled by
 * the next call. Map and Column must be set before an arrow query, and an unknown type throws.
 */
using System.Collections.Generic;

namespace SnowballFight{
	public class AttackRangeController
	{	
		public AttackRangeController ()
		{
			Dictionary<int,AttackRangeDelegate> Handlers
			= new Dictionary<int,AttackRangeDelegate> ();
			Handlers.Add (ATTACK_TYPE_SWORD,SwordAttackRange);
			Handlers.Add (ATTACK_TYPE_ARROW,ArrowAttackRange);
			Handlers.Add (ATTACK_TYPE_WAND,WandAttackRange);
			AttackRangeHandlers=Handlers;
		}

		public const int ATTACK_TYPE_SWORD = 1;

		public const int ATTACK_TYPE_ARROW = 2;

		public const int ATTACK_TYPE_WAND = 3;

		public int[] Map{set;get;}

		public int Column{ set; get; }
		
		private readonly Dictionary<int,AttackRangeDelegate> AttackRangeHandlers;

		List<int> attckRange = new List<int> ();

		/// <summary>
		/// The level argument is passed through, but none of the three handlers reads it.
		/// </summary>
		public List<int> GetAttackRange(int type,int level,int target)
		{
			if(AttackRangeHandlers!=null && AttackRangeHandlers.ContainsKey(type))
			{
				attckRange.Clear();
				return AttackRangeHandlers [type].Invoke (level,target);
			}		
			throw new System.Exception(string.Format("AttackRange Doesn't Have This Type {0} ",type));
		}

		List<int> SwordAttackRange(int level,int target)
		{
			// Five consecutive indices centred on the target: target 7 gives 5, 6, 7, 8, 9, with
			// no clamping to the map.
			attckRange.Add (target-2);
			attckRange.Add (target-1);
			attckRange.Add (target);
			attckRange.Add (target+1);
			attckRange.Add (target+2);
			return attckRange;
		}

		List<int> WandAttackRange(int level,int target)
		{
			// Returns the list just as GetAttackRange cleared it, so the range is empty.
			return attckRange;
		}

		List<int> ArrowAttackRange(int level,int target)
		{
			// Walks down one column in steps of Column until past Map.Length: with a length of 20,
			// Column 5 and target 2, this gives 2, 7, 12, 17.
			for(int i = target;i<Map.Length;i+=Column)
			{
				attckRange.Add(i);
			}
			return attckRange;
		}

		delegate List<int> AttackRangeDelegate(int leve,int target);

		struct Node{
			public int x,y;
			public Node(int x,int y)
			{
				this.x = x;
				this.y = y;
			}
		}
	}
}
