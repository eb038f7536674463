/**
 * The answer to ZodiacService.getSeal: a star (seal) of a zodiac, the card sealed in it and the cards that break it.
 */
public class ZodiacSealVO : BaseVO
{
	/** the zodiac */
	public int id;
	/** the star */
	public int star;
	public ZodiacSealStatus status;
	/** card id of the sealed card */
	public int seal;
	public DesealerVO[] desealer;

	/**
	 * A card that breaks the seal, and whether the player has it (got != 0).
	 */
	public class DesealerVO
	{
		public int id;
		public int got;
	}
}
