/**
 * The answer to ZodiacService.getZodiacs: the zodiacs and their stars.
 */
public class ZodiacsVO : BaseVO
{
	public ZodiacInfo[] zod;
}

/**
 * A zodiac (id from 1) and its stars.
 */
public class ZodiacInfo
{
	public int id;
	public ZodiacNodeInfo[] star;
}

/**
 * A star of a zodiac (id from 1) and its seal state.
 */
public class ZodiacNodeInfo
{
	public int id;
	public ZodiacSealStatus status;
}
