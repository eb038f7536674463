/**
 * What a flag is for (the flag screen, "module_flag", changes it): whose flag (type) and the flag it
 * shows now (id, drawn as "flag_<id>").
 */
public class FlagVO
{
	public FlagType type;
	public int id;
}

/** Whose flag FlagVO is. */
public enum FlagType
{
	GUILD,
	PLAYER
}
