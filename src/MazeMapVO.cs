/*
 * Per-room-type maze data; MazeEntrance opens a room when its access value is above zero.
 */
using UnityEngine;

public class MazeMapVO
{
	public MazeTypeVo gold;
	public MazeTypeVo silver;
}

public class MazeTypeVo
{
	public int access;
	public int itemId;
	public int chestId;
}
