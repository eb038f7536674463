/**
 * One difficulty of a guild or castle boss.
 */
public class ChildBossVO
{
	/** the difficulty, 1 up */
	public int childId;
	public bool locked;
	/** the most BP a fight may cost; 0 for the player's whole deck cost */
	public int costLimit;
}
