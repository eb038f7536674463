/**
 * Result state of a rival (ArenaRivalItemVO.status).
 */
public enum ArenaRivalStatus
{
	BATTLE = 0,
	WIN = 1,
	LOST = 2,
}
