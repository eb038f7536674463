using System.Collections.Generic;

/** The cells a player has explored on a boss tower floor; kept in PlayerPrefs as JSON by BossTowerMap. */
public class BossTowerMapRecordVO
{
	public int towerId;
	public int floorId;
	public List<BossTowerMap.Position> exploredPositions;
}
