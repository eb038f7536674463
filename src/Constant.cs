/**
 * Shared constants the code refers to by name.
 */
public class Constant
{
	/** feature ids for ApplicationVO.IsFeatureOn */
	public static class featureName
	{
		/// <summary>
		/// The same value as EFeature.VIPDATA.
		/// </summary>
		public const int VipEnhance = 105;	// the VIP feature: VIP bonuses on enhancing
	}

	/** how a tournament requirement is shown (TournamentRequireTypeKeyItem.type) */
	public enum TournamentRequirementType
	{
		Simple = 1,		// one text with the parameters filled in
		Complex = 2,	// one line per parameter, picked from the item's keys
	}
}
