/**
 * A guild crest color (GDSVO.CrestColor, GuildProxy.CrestColor).
 */
public class GDS_CrestColor
{
	/// <summary>
	/// The color's id.
	/// </summary>
	public int CrestColorID;
	/** 0: base color, else primary color */
	public int CrestColorType;
	/** only for premium crests */
	public bool IsPremium;
}
