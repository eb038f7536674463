/**
 * How bad a server error code is (ServerErrorCode.GetErrorLevel): Fatal restarts the game,
 * BackHome returns to the home screen after the message, Normal only shows it.
 */
public enum ErrorLevel
{
	Normal,
	BackHome,
	Fatal,
}
