/**
 * Which arena rules the description popup shows (0: team fight / free match, 1: solo fight).
 */
public class ArenaDescriptionVO
{
	public int type;
}
