/**
 * The stages of the start-up before the game runs (MainMediator), in order.
 */
public enum PRE_STATUS
{
	PRE_INIT,
	PRE_SIGN_OK,
	PRE_GDS_STRING_OK,
	PRE_END,
}
