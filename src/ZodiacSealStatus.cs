/**
 * The state of a zodiac star: still sealed, open to challenge, or broken.
 */
public enum ZodiacSealStatus
{
	Seal = 0,
	Unseal = 1,
	Done = 2,
}
