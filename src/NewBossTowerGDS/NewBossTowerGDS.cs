/**
 * The game data of the tower added for Korea: the map of each floor (GDSVO.newTowerFloorMap).
 */
namespace NewBossTowerGDS
{
	/** A floor's map: row x column cells (index = row * column + col) and the walls between cells. */
	public class NewbosstowerMapVO
	{
		public int row;
		public int column;
		public NBT_MapCellVO[] map;
		public NBT_BarriersCellVO[] barriers;
	}

	/** A cell: its kind (NBT_DungeonCell.CellTypeName) and its event (GDS_TowerEvent). */
	public class NBT_MapCellVO
	{
		public string type;
		public int eventID;
	}

	/** A wall between two cells; type 2: a one-way door. */
	public class NBT_BarriersCellVO
	{
		public int cell1;
		public int cell2;
		public int type;
	}
}
