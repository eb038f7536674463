/// <summary>
/// Why a card page refused a card (PageEventHandlerResultId.ERROR); UICardPage.GetErrorStr gives the text.
/// </summary>
public enum ECardPageErrorType
{
	CARD_FULL,
	CARD_DUPLICATED,
	CARD_IN_PARTY,
	CARD_LOCKED,
}
