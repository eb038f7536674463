/*
 * Maze entrance data: per-room-type map access, room state and a boss flag.
 */
using UnityEngine;

public class MazeEntranceVO : BaseVO
{
	public MazeMapVO map;
	public MazeRoomVO room;
	public int hasBoss;
}
