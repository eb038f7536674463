/**
 * One class level of the game data (GDSVO.classLevel, by level).
 */
public class ClassLevel
{
	/** experience needed to pass this level */
	public int classExp;
}
