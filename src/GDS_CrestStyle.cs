/**
 * A guild crest shape (GDSVO.CrestStyle, GuildProxy.CrestStyle); its image is an OTA bundle of the given version.
 */
public class GDS_CrestStyle
{
	public int CrestStyleID;
	public string CrestStyleImageName;
	public int Version;
	/** only for premium crests */
	public bool IsPremium;
}
