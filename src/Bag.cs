/**
 * The player's item bags.
 */
public class Bag
{
	/** the inventory ItemProxy.OpenInventory opens: 1 the global one, 2 the player's own */
	public enum BAG_TYPE
	{
		CONSUMPTION_TOOL = 2
	}
}
