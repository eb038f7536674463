/** Module names as the module stack knows them. */
public class ModuleDefinition
{
	public const string MODULE_SHOP = NameHelper.module_shop;
}
