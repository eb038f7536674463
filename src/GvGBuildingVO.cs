/**
 * A guild-war stronghold as the building pages list it: its id, kind, name and the quest map behind it.
 */
public class GvGBuildingVO
{
	public int id;
	public int type;
	public string name;
	/** the map picture of its quest */
	public string questRes;
	/** client side: its number among the buildings of its kind, from 1 (set by NewGvGProxy) */
	public int index;
}

/**
 * Answer of GVGService.getMyBuildingInfo: the guild's own strongholds.
 */
public class GvGOwnBuildingPageVO : BaseVO
{
	public GvGBuildingVO[] buildings;
}

/**
 * Answer of GVGService.getTarBuildingInfo / getSelfDefenceInfo: the strongholds to attack or defend.
 */
public class GvGOppBuildingPageVO : BaseVO
{
	public GvGBuildingVO[] buildings;
}

/**
 * Answer of GVGService.getMyAllMember: the guild's defenders and the buildings they defend.
 */
public class GvGBuildingEditVO : BaseVO
{
	public DefenderVO[] defenders;

	public class DefenderVO
	{
		public int buildingId;
		/** the defending member */
		public string memUid;
		public string memName;
		/** client side: the name of the building (set by NewGvGProxy) */
		public string buildingName;
	}
}

/**
 * Answer of GVGService.delMyMember.
 */
public class GvGBuildingRemoveDefenderVO : BaseVO
{
}
