/**
 * Feature ids of the server's feature toggles (ApplicationVO.IsFeatureOn).
 */
public static class EFeature
{
	/** the VIP data (VIP levels and their extra card room) */
	public const int VIPDATA = 105;
}
