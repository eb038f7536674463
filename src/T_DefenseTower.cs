/**
 * A castle siege defense.
 */
public class T_DefenseTower
{
	/** the defenseType sent to the server (0: gate, 1-2: arrow towers, 3-4: catapults, 5: garrison) */
	public enum NpcType
	{
		Garrison = 5,
	}
}
