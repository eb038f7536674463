/**
 * Answer of ScratchCardsService.scratch: what the scratched cell dropped.
 */
public class ScratchCardsDropVO : BaseVO
{
	public DropVO drop;
}
