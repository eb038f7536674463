/**
 * The answer to GameService.getTime (ApplicationProxy.getServerTime): the server's clock, the CDN to use
 * and the seed for the binary channel's cipher.
 */
public class TimeVO : BaseVO
{
	/** the server's time */
	public long time;
	/** the CDN address when it changed; slashes may come escaped */
	public string cdnUrl;
	/** the key seed of encryption channel 0 */
	public string seed;
}
