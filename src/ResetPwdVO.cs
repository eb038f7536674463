/**
 * Answer of UserService.resetAccountPassword.
 */
public class ResetPwdVO : BaseVO
{
	/** 1 when the reset mail was sent, else the reason it was not */
	public int returnCode;
}
