/**
 * A guild crest emblem (GDSVO.CrestEmblem, GuildProxy.CrestEmblem); its image is an OTA bundle of the given version.
 */
public class GDS_CrestEmblem
{
	public int CrestEmblemID;
	public string CrestImageName;
	public int Version;
	/** only for premium crests */
	public bool IsPremium;
	/** which emblem list of the crest editor it is in (1 or 2) */
	public int CrestType;
}
