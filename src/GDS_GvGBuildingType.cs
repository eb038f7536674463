/**
 * A kind of GvG building (GDSVO.GvGBuildingType): its name and description keys and its model
 * images (modelsName[0] the default, modelsName[level + 1] the one of a level).
 */
public class GDS_GvGBuildingType
{
	public int type;
	public string name;
	public string desc;
	public string[] modelsName;
}
