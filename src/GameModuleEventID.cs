/**
 * Names of the notifications that open game modules.
 */
public static class GameModuleEventID
{
	/** body: the cards got (DeckItemVO[]) or one card's id as a string */
	public const string CARDAD_MODULE = "module_card_ad";
}
