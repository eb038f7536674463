/** Module names that mediators return from GetModuleName (the same strings as NameHelper's module notifications). */
public static class ModuleName
{
	public const string BOX_GACHA = NameHelper.moduleBoxGacha;
	public const string VIP_MODULE = NameHelper.module_vip;
}
