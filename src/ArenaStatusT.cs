/**
 * State of an arena entry (SmallArenaVO.arenaStatus, 0..4 from the server).
 */
public enum ArenaStatusT
{
	INVAILD = 0,
	OPENNING = 1,
	EXPERIED = 2,
	PREOPEN = 3,
}
