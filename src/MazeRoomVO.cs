/*
 * Maze room state: available entries, event and chest values, room type, boss flag and drop.
 */
using UnityEngine;

public class MazeRoomVO : ItemChangedBaseVO
{
	public int[] 	available;
	public int		mazeEvent;
	public int		mazeChests;
	public int 		type;
	public int 		hasBoss;
	public DropVO   drop;
}
