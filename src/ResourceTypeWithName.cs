/**
 * Resource names understood by PlayerInfoProxy.GetResourceByName.
 */
public static class ResourceTypeWithName
{
	public const string GEMS = "gems";
	public const string GOLD = "gold";
}
