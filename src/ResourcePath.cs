/** Paths and name prefixes of shared resources. */
public class ResourcePath
{
	public const string BUTTON_CLICK_SFX = "UI/Button/Tap";
	// + "camelot" / "druid" / "boss"
	public const string CARD_BOADER_CLAN_PREFIX = "card_border_clan_";
}
