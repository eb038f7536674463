/**
 * The answer to GameService.getUrl (ApplicationProxy.getURL): the server, app store and CDN addresses
 * for this game version; slashes may come escaped ("\/").
 */
public class URLVO : BaseVO
{
	/** the API server to use from now on; empty to keep the current one */
	public string serverUrl;
	/// <summary>
	/// The app store address; its slashes may come escaped too.
	/// </summary>
	public string appUrl;
	public string cdnUrl;
}
