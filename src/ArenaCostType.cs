/**
 * What a rival fight costs (ArenaRivalItemVO.costType); any other value is the id of the item paid.
 */
public enum ArenaCostType
{
	TICKET = 1,
	GEMS = 2,
	GOLD = 3,
	NONE = 4,
}
