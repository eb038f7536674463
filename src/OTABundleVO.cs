/**
 * An OTA asset bundle to download (or drop from the cache): its url and version.
 */
public class OTABundleVO
{
	public string url;
	public int version;
}
