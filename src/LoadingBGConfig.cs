/**
 * A loading background (GDSVO.OTALoadingBGsConfig): its image and the keys of its subtitle and description.
 */
public class LoadingBGConfig
{
	public string OTALoadingBGName;
	public string OTALoadingSubtitleKey;
	public string OTALoadingDescKey;
}
