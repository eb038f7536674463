/**
 * Version of one OTA resource, from the static game data (gds.ota).
 */
public class OTAVersionVO
{
	public string id;
	/** resource kind: "4" misc image, "6" audio, ... */
	public string type;
	public int version;
	/** not 0 when the resource is downloaded at the first start */
	public int isInitial;
}
