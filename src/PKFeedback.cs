/**
 * What an attack or skill gives back to its user in a battle round: the HP change (heal > 0, hurt < 0).
 */
public class PKFeedback
{
	public int HP;
}
