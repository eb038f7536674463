/**
 * The answer to a forced move to another world (ApplicationProxy.ForceTransToNewWorld): the gems paid back.
 */
public class ServerMigrationVO : BaseVO
{
	public int gems;
}
