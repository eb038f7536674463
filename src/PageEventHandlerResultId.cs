/// <summary>
/// What a card page's event handler decided (PageEventHandlerResult.errorId); the arguments say more.
/// </summary>
public enum PageEventHandlerResultId
{
	/** nothing to do (the default) */
	NOTHING = 0,
	/** show the card's details */
	SHOWINFO,
	/** mark the card as selected */
	MARK,
	/** refused; arguments hold the ECardPageErrorType */
	ERROR,
	/** the card replaced another; arguments hold the replaced one */
	REPLACE,
	/** the card left the page; arguments hold the page */
	DELETE,
	/** the card left the page without fuss */
	DELETE_CALM,
}
