/*
 * Plain data for one boss tower floor: grid size, boss and reward ids, a flat array of cell
 * entries, and barriers that each link two cells.
 */
using UnityEngine;

public class BossTowerMapVO
{
    public int row;
    public int column;
    public int bossid;
    public int reward_achievement;
    public int reward_random;
    public CellInfo[] map;
    public Barrier[] barriers;

    public enum CellType
    {
        Empty,
        Battle,
        Treasure,
        Monster,
        Boss,
        Entrance,
        Player,
        Stove,
        WallHorizontal,
        WallVertical,
        Fog,
    }

    public class CellInfo
    {
        /// <summary>
        /// With these defaults, a cell created without data is Empty with event id 0.
        /// </summary>
        public CellType type = CellType.Empty;
        public int eventID = 0;
    }

    public class Barrier
    {
        public int cell1;
        public int cell2;
    }
}
