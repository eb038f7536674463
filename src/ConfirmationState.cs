/**
 * Button layouts of a confirmation dialog, as ConfirmationVO button flags.
 */
public enum ConfirmationState
{
	CONFIRMATION_OK = ConfirmationVO.BUTTON_OK,	// one OK button
}
