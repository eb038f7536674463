/**
 * A GvG battle ground background (GDSVO.GvGBGConfig, keyed by map name): where the two sides'
 * buildings sit, their grids, and the sizes of the full and the local background image.
 */
public class GvGBattleGroundBGImageConfig
{
	public float PlayerXToCenter;
	public float PlayerYToCenter;
	public float EnemyXToCenter;
	public float EnemyYToCenter;
	public float PlayerGridWidth;
	public float PlayerGridHeight;
	public float EnemyGridWidth;
	public float EnemyGridHeight;
	public int BGWidth;
	public int BGHeight;
	public float LocalTexWidth;
	public float LocalTexHeight;
}
