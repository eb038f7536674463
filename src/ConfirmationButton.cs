/** Button layouts of a confirmation (ConfirmationVO.buttonFlag): CBL_TWO is OK and Cancel. */
public static class ConfirmationButton
{
	public const int CBL_TWO = ConfirmationVO.BUTTON_OK_CANCEL;
}
