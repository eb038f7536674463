/**
 * The answer of UserService.signupPrivetor / UserService.loginPrivetor: the account the device is bound to
 * from now on (PlayerPrefsProxy keeps these for the next sign-in).
 */
public class LoginVO : BaseVO
{
	public string privetor_id;
	public string naid;
	public string access_token;
}
