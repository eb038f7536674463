/**
 * Exp factor of a feeder's evolve level (GDSVO.evolveLevel, keyed by evolve level).
 */
public class GDS_CardEvloveLevelVO
{
	public float BaseExp;
}
