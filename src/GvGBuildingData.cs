/**
 * A building on a guild-vs-guild battle ground, as the server sends it: its kind (type, see
 * GDS_GvGBuildingType) and level, its place (index = row * 10 + column, counted from row 1,
 * unless xPosition / yPosition give the cell), its life points and how many attackers / defenders
 * it holds. A negative slot maximum means there is none to show.
 */
public class GvGBuildingData
{
	public int index;
	public int type;
	public int level;
	public int xPosition = -1;
	public int yPosition = -1;

	public int LifePoint;
	public int LifePointMax;

	public int attackSlotCount;
	public int attackSlotMax = -1;
	public int defendSlotCount;
	public int defendSlotMax = -1;
}
