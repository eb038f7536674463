/**
 * Why the Privetor ID sign-up is shown: the player asked, a level up reached the reminder level,
 * or the login checks it.
 */
public enum SignUpPrivetorIdCheckType
{
	CLICK,
	LEVEL_UP_CHECK,
	LOGIN_CHECK,
}
