/**
 * Placement of a GvG building image (GDSVO.GvGBuildingsImgConfig, keyed by image name):
 * its center relative to the base center and its collision box.
 */
public class GvGBuildingsImageConfig
{
	public float CenterPosX;
	public float CenterPosY;
	public float CollisionX;
	public float CollisionY;
	public float CollisionW;
	public float CollisionH;
}
