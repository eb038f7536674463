namespace Fenverix.Pandora
{
	/**
	 * The buttons of a confirmation dialog (ConfirmationVO button flags).
	 */
	public static class ConfirmationType
	{
		/** a yes (OK) and a no (cancel) button */
		public const int YesNo = ConfirmationVO.BUTTON_OK_CANCEL;
	}
}
