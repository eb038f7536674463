/** Body of "showOTATextureDialog": the downloaded (OTA) picture to show. */
public class OTATextureDialogVO
{
	public string textureName;
}
