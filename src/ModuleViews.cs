/** Names of module views, used as the notifications that open them. */
public static class ModuleViews
{
	public const string VIP_GET_NEW_CARD = "module_vip_get_new_card";
}
