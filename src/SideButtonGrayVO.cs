/**
 * Greys out (and disables) or restores the side tool bar button with the tag.
 */
public class SideButtonGrayVO
{
	public string tag;
	public bool isGray;

	public SideButtonGrayVO(string tag, bool isGray)
	{
		this.tag = tag;
		this.isGray = isGray;
	}
}
