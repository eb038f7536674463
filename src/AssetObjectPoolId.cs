/**
 * The pools AssetPool keeps loaded prefabs (effects and the like) in, so that a screen can release its own kind at once.
 */
public enum AssetObjectPoolId
{
	DEFAULT = 0,
}
